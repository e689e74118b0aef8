/*
 * Holds an audio stream's sampling rate, channel count and error message. All three are set only
 * by the constructor, and Dispose does nothing.
 */
using System;

namespace RenbeVik
{
    public class AudioDesc : IAudioDesc, IDisposable
    {
        public AudioDesc(int samplingRate, int channels, string error)
        {
            this.SamplingRate = samplingRate;
            this.Channels = channels;
            this.Error = error;
        }

        public int SamplingRate { get; private set; }

        public int Channels { get; private set; }

        public string Error { get; private set; }

        public void Dispose()
        {
        }
    }
}
