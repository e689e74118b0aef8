/*
 * Describes an audio source's sampling rate, channel count and error text, and must be disposed.
 */
using System;

namespace RenbeVik
{
    public interface IAudioDesc : IDisposable
    {
        int SamplingRate { get; }

        int Channels { get; }

        string Error { get; }
    }
}
