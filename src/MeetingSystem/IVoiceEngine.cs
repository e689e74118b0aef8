namespace MeetingSystem
{
    /// <summary>
    /// Switches the local microphone and camera of the meeting.
    /// </summary>
    public interface IVoiceEngine
    {
        bool EnableRecorder { get; set; }
        bool EnableVideo { get; set; }
    }
}
