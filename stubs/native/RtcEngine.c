/* Stand-in for the native RTC engine (libRtcEngine): one process, one local member, no network,
   no capture device. Events wait in a queue until UpdateReciveMessage pumps them; a screen share
   hands a generated I420 frame each pump. Not the real engine. */
#include <stdlib.h>
#include <string.h>

typedef void (*MsgHandler)(const char *sender, const char *message, const char *ext);
typedef void (*VolumeHandler)(const char *uid, int active, int volume);
typedef void (*CastStateHandler)(int state);
typedef void (*FrameHandler)(int videoFrameType, void *source, int width, int height);

enum { EVENT_MESSAGE, EVENT_VOLUME, EVENT_CAST_STATE };

typedef struct Event {
    int kind, value;
    char *sender, *message, *ext;
    struct Event *next;
} Event;

static const int MONITORS = 1, VOICE_LEVEL = 80;
static int engine, joined, capturing, observing, width, height, frameNumber;
static char *member, *memberExt;
static Event *first, *last;
static unsigned char *frame; /* the engine's own buffer: valid during the callback, then reused */
static MsgHandler onMsg;
static VolumeHandler onVolume;
static CastStateHandler onCastState;
static FrameHandler onFrame;

static void Push(int kind, int value, const char *message)
{
    Event *event = calloc(1, sizeof(Event));
    event->kind = kind;
    event->value = value;
    event->sender = strdup(member);
    event->message = strdup(message ? message : "");
    event->ext = strdup(memberExt);
    if (last) last->next = event; else first = event;
    last = event;
}

void SetMsgHandler(MsgHandler cb) { onMsg = cb; }
void SetVolumeIndicationHandler(VolumeHandler cb) { onVolume = cb; }
void RegistRemoteScreenCastState(CastStateHandler cb) { onCastState = cb; }
void RegistOnRenderVideoFrame(FrameHandler cb) { onFrame = cb; }
int RegisterVideoFrameObserver(void) { observing = 1; return 0; }
int UnRegisterVideoFrameObserver(void) { observing = 0; return 0; }
int GetSystemMonitors(void) { return MONITORS; }

int CreatRecEngine(const char *parameter) { engine = 1; return 0; }

int JoinChannelRoom(const char *token, const char *channelId, const char *info, const char *ext)
{
    if (!engine || !token || !*token || !channelId || !*channelId) return 1;
    free(member);
    free(memberExt);
    member = strdup(info ? info : "");
    memberExt = strdup(ext ? ext : "");
    joined = 1;
    return 0;
}

int SendRtcMessage(const char *message, int nSize)
{
    if (!joined) return 1;
    Push(EVENT_MESSAGE, 0, message);
    return 0;
}

int SetRtcAudio(int enable)
{
    if (!joined) return 1;
    Push(EVENT_VOLUME, enable ? VOICE_LEVEL : 0, NULL);
    return 0;
}

int SetRtcVideo(int enable) { return joined ? 0 : 1; }

void StartScreenCaptureByDisplayId(unsigned displayId, int x, int y, int w, int h, int frameRate, int bitrate, int captureMouseCursor)
{
    if (!joined || displayId >= (unsigned)MONITORS) return;
    capturing = 1;
    width = w;
    height = h;
    Push(EVENT_CAST_STATE, 1, NULL);
}

void StopScreenCapture(void)
{
    if (!capturing) return;
    capturing = 0;
    Push(EVENT_CAST_STATE, 0, NULL);
}

int LeaveChannel(int finish)
{
    if (!joined) return 1;
    StopScreenCapture();
    joined = 0;
    return 0;
}

/* The pump: every queued event in order, then one frame while sharing and observed. */
void UpdateReciveMessage(void)
{
    while (first) {
        Event *event = first;
        first = event->next;
        if (!first) last = NULL;
        if (event->kind == EVENT_MESSAGE && onMsg) onMsg(event->sender, event->message, event->ext);
        if (event->kind == EVENT_VOLUME && onVolume) onVolume(event->sender, event->value > 0, event->value);
        if (event->kind == EVENT_CAST_STATE && onCastState) onCastState(event->value);
        free(event->sender);
        free(event->message);
        free(event->ext);
        free(event);
    }
    if (capturing && observing && onFrame) {
        int size = width * height * 3 / 2;
        frame = realloc(frame, size);
        for (int i = 0; i < size; i++) frame[i] = (unsigned char)(i + frameNumber);
        frameNumber++;
        onFrame(0, frame, width, height);
    }
}

int DestroyRecEngine(void)
{
    if (!engine) return 1;
    LeaveChannel(0);
    UpdateReciveMessage();
    free(frame);
    frame = NULL;
    engine = 0;
    return 0;
}
