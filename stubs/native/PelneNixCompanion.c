/* Stand-in for the companion avatar program (Plugins/PelneNix/Project.exe), a tracker with a
   webcam: no camera here, the pose it sends is a frame number that moves. It serves the channel
   "PelneNixServer": camera on while SwitchWebCamera is "1", off on "0", quits on "Quit". It also
   quits once the program that started it is gone. Not the real program. */
#include <string.h>
#include <unistd.h>
#include <stdio.h>

typedef int (*MsgHandler)(const char *route, void *data, int size);
int Initialize(const char *szServerName, int bServer);
int RegMsgHandler(const char *szServerName, MsgHandler pFunc);
int CloseWRParameterCache(const char *szServerName);
int WriteData(const char *szServerName, const char *cacheName, const void *msg, int nSize);
int UpdateData(const char *szServerName);

static const char *SERVER = "PelneNixServer";
static int camera, quit;

static int OnMessage(const char *route, void *data, int size)
{
    if (!strcmp(route, "PelneNixServer_SwitchWebCamera"))
        camera = size == 1 && *(char *)data == '1';
    if (!strcmp(route, "PelneNixServer_ApplicationData"))
        quit = size == 4 && !memcmp(data, "Quit", 4);
    return 1;
}

int main(void)
{
    pid_t host = getppid();
    Initialize(SERVER, 1);
    RegMsgHandler(SERVER, OnMessage);
    for (int frame = 0; !quit && getppid() == host; frame++) {
        UpdateData(SERVER);
        if (camera) {
            char pose[64];
            int size = snprintf(pose, sizeof pose, "{\"frame\":%d}", frame);
            WriteData(SERVER, "PelneNixServer_AvatarData", pose, size);
        }
        usleep(20000);
    }
    CloseWRParameterCache(SERVER);
    return 0;
}
