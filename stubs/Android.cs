// Stand-in for the Java side of Android: AndroidJavaObject finds a C# class whose full name is the
// Java class name and calls its static methods; AndroidJavaProxy.Invoke is how Java calls back.
// MeetingRtcEngine stands in for the Java class com.nd.meetingengine.MeetingRtcEngine.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly Type javaClass;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = Type.GetType(className, true);
        }

        /// <summary>A null args array passes one null argument.</summary>
        public void CallStatic(string methodName, params object[] args)
        {
            javaClass.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args ?? new object[] { null });
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        /// <summary>Calls the method of that name and those argument types, public or private.</summary>
        public virtual object Invoke(string methodName, object[] args)
        {
            var types = Array.ConvertAll(args, arg => arg.GetType());
            return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null).Invoke(this, args);
        }
    }
}

namespace com.nd.meetingengine
{
    public class MeetingRtcEngine
    {
        /// <summary>The listener that the engine calls back, as handed to setRtcUnityEvent.</summary>
        public static UnityEngine.AndroidJavaProxy Listener { get; private set; }

        public static void setRtcUnityEvent(UnityEngine.AndroidJavaProxy listener)
        {
            Listener = listener;
        }
    }
}
