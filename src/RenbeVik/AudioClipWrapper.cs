/*
 * Serves PCM blocks from a Unity AudioClip, paced by game time. Read hands out the next block only
 * once the time elapsed since construction (or since the last loop restart) has covered it.
 * readPos tracks the frame offset already delivered.
 */
using System;
using UnityEngine;

namespace RenbeVik
{
    public class AudioClipWrapper : IAudioReader<float>, IDataReader<float>, IDisposable, IAudioDesc
    {
        private AudioClip audioClip;
        private int readPos = 0;
        private float startTime;
        public bool Loop { get; set; }
        public AudioClipWrapper(AudioClip audioClip)
        {
            this.audioClip = audioClip;
            this.startTime = UnityEngine.Time.time;
        }
        private bool playing = true;
        public bool Read(float[] buffer)
        {
            if (playing == false)
                return false;

            // Example: at 44100 Hz, 0.5 s after start gives pos 22050. A 2048-float stereo buffer
            // gives 1024 frames, so a block is returned only when pos > readPos + 1024. Each call
            // fills at most one block, so a caller that falls behind must call Read again to catch
            // up.
            var pos = (int)((UnityEngine.Time.time - startTime) * audioClip.frequency);
            var samples = buffer.Length / audioClip.channels;
            if (pos > readPos + samples)
            {
                this.audioClip.GetData(buffer, readPos);
                readPos += samples;
                // When the end of the clip is reached, looping rewinds both readPos and the clock.
                // Otherwise every later Read returns false, although this final block still
                // returns true.
                if (readPos >= audioClip.samples)
                {
                    if (Loop)
                    {
                        readPos = 0;
                        this.startTime = UnityEngine.Time.time;
                    }
                    else
                    {
                        playing = false;
                    }
                }
                return true;
            }
            else
                return false;
        }

        public int SamplingRate => audioClip.frequency;

        public int Channels => audioClip.channels;

        public string Error { get; private set; }

        public void Dispose()
        {
         
        }
    }
}
