/* Stand-in for the shared data channel (libSREnviromentalParameter): a channel per server name
   between one client and one server in two processes, kept as a folder per server name in the
   temp directory, one inbox per side, one file per message. Not the real library. */
#define _GNU_SOURCE
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef int (*MsgHandler)(const char *route, void *data, int size);

enum { UnKnown = -1, OK = 0, AlreadyInitialized = 1, NotInitialized = 2 };

typedef struct {
    char name[256];
    int server;
    MsgHandler handler;
    unsigned long long lastMessage;
} Channel;

static Channel channels[8];

/* The channel of that name; "" finds a free one. */
static Channel *Find(const char *name)
{
    for (int i = 0; i < 8; i++)
        if (!strcmp(channels[i].name, name)) return &channels[i];
    return NULL;
}

/* The inbox of one side: <temp>/SREnviromentalParameter/<server name>/<server|client> */
static void Inbox(const char *name, int server, char *path, int create)
{
    const char *temp = getenv("TMPDIR") ? getenv("TMPDIR") : "/tmp";
    snprintf(path, 1024, "%s/SREnviromentalParameter", temp);
    if (create) mkdir(path, 0777);
    snprintf(path + strlen(path), 1024 - strlen(path), "/%s", name);
    if (create) mkdir(path, 0777);
    strcat(path, server ? "/server" : "/client");
    if (create) mkdir(path, 0777);
}

static int IsMessage(const struct dirent *entry) { return entry->d_name[0] != '.'; }

/* Takes every message in the inbox, oldest first, and hands each to the handler, if any. */
static int Take(const char *inbox, MsgHandler handler)
{
    char path[1280];
    struct dirent **names;
    int count = scandir(inbox, &names, IsMessage, alphasort);
    for (int i = 0; i < count; i++) {
        snprintf(path, sizeof path, "%s/%s", inbox, names[i]->d_name);
        free(names[i]);
        FILE *file = fopen(path, "rb");
        if (!file) continue;
        char message[65536];
        int size = (int)fread(message, 1, sizeof message - 1, file);
        fclose(file);
        unlink(path);
        message[size] = 0;
        int routeSize = (int)strlen(message) + 1;
        if (handler && routeSize <= size) handler(message, message + routeSize, size - routeSize);
    }
    if (count > 0) free(names);
    return count < 0 ? UnKnown : OK;
}

int Initialize(const char *szServerName, int bServer)
{
    if (Find(szServerName)) return AlreadyInitialized;
    Channel *channel = Find("");
    if (!channel || strlen(szServerName) >= sizeof channel->name) return UnKnown;
    char inbox[1024];
    Inbox(szServerName, !bServer, inbox, 1);
    Inbox(szServerName, bServer, inbox, 1);
    if (!bServer) {
        /* the client opens a new session: what an earlier session left is dropped */
        Take(inbox, NULL);
        Inbox(szServerName, 1, inbox, 0);
        Take(inbox, NULL);
    }
    strcpy(channel->name, szServerName);
    channel->server = bServer;
    channel->handler = NULL;
    channel->lastMessage = 0;
    return OK;
}

int RegMsgHandler(const char *szServerName, MsgHandler pFunc)
{
    Channel *channel = Find(szServerName);
    if (!channel) return NotInitialized;
    channel->handler = pFunc;
    return OK;
}

/* Closing a side drops what was left unread for it, so no later session reads it. */
int CloseWRParameterCache(const char *szServerName)
{
    Channel *channel = Find(szServerName);
    if (!channel) return NotInitialized;
    char inbox[1024];
    Inbox(szServerName, channel->server, inbox, 0);
    Take(inbox, NULL);
    memset(channel, 0, sizeof *channel);
    return OK;
}

/* A message for the other side: a file named by its time, holding cacheName, a 0, the data. */
int WriteData(const char *szServerName, const char *cacheName, const void *msg, int nSize)
{
    Channel *channel = Find(szServerName);
    if (!channel) return NotInitialized;
    struct timespec now;
    clock_gettime(CLOCK_REALTIME, &now);
    unsigned long long stamp = now.tv_sec * 1000000000ULL + now.tv_nsec;
    channel->lastMessage = stamp > channel->lastMessage ? stamp : channel->lastMessage + 1;
    char inbox[1024], temporary[1280], path[1280];
    Inbox(szServerName, !channel->server, inbox, 0);
    snprintf(temporary, sizeof temporary, "%s/.%d", inbox, getpid());
    snprintf(path, sizeof path, "%s/%020llu", inbox, channel->lastMessage);
    FILE *file = fopen(temporary, "wb");
    if (!file) return UnKnown;
    fwrite(cacheName, 1, strlen(cacheName) + 1, file);
    fwrite(msg, 1, nSize, file);
    if (fclose(file) || rename(temporary, path)) return UnKnown;
    return OK;
}

/* Hands each message the other side left since the last call to the handler, oldest first. */
int UpdateData(const char *szServerName)
{
    Channel *channel = Find(szServerName);
    if (!channel) return NotInitialized;
    char inbox[1024];
    Inbox(szServerName, channel->server, inbox, 0);
    return Take(inbox, channel->handler);
}
