/// <summary>
/// Callbacks an implementer receives: a text message, a remote user's screen-cast state change, and
/// volume activity.
/// </summary>
public interface IRtcEngineEventHandler
{
    void onReceivedMsg(string msg);

    void onRemoteScreenCastStateChanged(string uid, int state);

    void onAudioVolumeIndication(string uid, bool active, int volume);
}
