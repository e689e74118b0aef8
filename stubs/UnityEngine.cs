// Stand-in for the Unity engine (UnityEngine, AOT): only the members the project calls, plus
// EngineLoop.PlayFrame, which plays one frame as the engine would. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>The player's data folder, beside which the build keeps Plugins/.</summary>
        public static string dataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data")).FullName; }
        }

        /// <summary>
        /// A fixed value in this stub, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public class AsyncOperation
    {
        public virtual bool isDone { get; }
    }

    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// Destroys at once and calls OnDestroy during the call, unlike Unity, which defers
        /// destruction to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (var component in gameObject.components)
                {
                    Destroy(component);
                }
            }
            else if (!obj.destroyed && obj is MonoBehaviour behaviour)
            {
                EngineLoop.behaviours.Remove(behaviour);
                EngineLoop.Call(behaviour, "OnDestroy");
            }
            obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string name;

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            // Only Awake is called here; Unity also calls OnEnable, and Start before the first
            // Update, which this stub never does.
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.behaviours.Add(behaviour);
                EngineLoop.Call(behaviour, "Awake");
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
        public object StartCoroutine(IEnumerator routine)
        {
            var coroutine = new EngineLoop.Coroutine { owner = this, routine = routine };
            if (coroutine.Step())
            {
                EngineLoop.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    /// <summary>The stand-in's frame loop: what the engine does once a frame.</summary>
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;

            /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
            public bool Step()
            {
                if (owner.destroyed)
                {
                    return false;
                }
                // Only an unfinished AsyncOperation holds the routine here; any other yielded
                // value resumes it on the next frame, unlike Unity, where for example
                // WaitForSeconds or a yielded coroutine holds it longer.
                if (routine.Current is AsyncOperation operation && !operation.isDone)
                {
                    return true;
                }
                return routine.MoveNext();
            }
        }

        /// <summary>Time moves on one step, every live MonoBehaviour gets Update, every coroutine steps.</summary>
        public static void PlayFrame()
        {
            // Time advances a fixed 0.02 s per frame, unlike Unity, where it follows real elapsed
            // time.
            Time.time += FrameTime;
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.destroyed)
                    Call(behaviour, "Update");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal static void Call(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }

    public class AudioClip : Object
    {
        private float[] data;

        public int frequency { get; private set; }
        public int channels { get; private set; }
        public int samples { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        /// <summary>Writes interleaved samples from the sample frame offsetSamples on.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        /// <summary>Reads interleaved samples from the sample frame offsetSamples on, wrapping at the clip's end.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
            }
            return true;
        }
    }
}
