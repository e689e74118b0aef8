/*
 * Connects a Java MeetingRtcEngine to C#. SetRtcEventListener wraps an IRtcEngineEventHandler in
 * an AndroidJavaProxy that implements the Java listener interface, then hands it to a static Java
 * setter. Java calls on the proxy are forwarded to the wrapped handler.
 */
using UnityEngine;

public class RtcEngineJavaAdapter
{
    private readonly AndroidJavaObject javaObject;

    private RtcListenerAdapter listenerAdapter;
  

    public RtcEngineJavaAdapter()
    {
        javaObject = new AndroidJavaObject("com.nd.meetingengine.MeetingRtcEngine");
    }

    public  void SetRtcEventListener(IRtcEngineEventHandler listener)
    {
        if (listener != null)
        {
            listenerAdapter = new RtcListenerAdapter(listener);
            // CallStatic invokes setRtcUnityEvent as a static method on the class of javaObject,
            // not on this instance.
            javaObject.CallStatic("setRtcUnityEvent", listenerAdapter);
        }
        else
        {
            listenerAdapter = null;
            // Passing null to the Java setter clears the listener there.
            javaObject.CallStatic("setRtcUnityEvent", null);
        }
    }

    public class RtcListenerAdapter : AndroidJavaProxy
    {
        private readonly IRtcEngineEventHandler rtcListener;

        public RtcListenerAdapter(IRtcEngineEventHandler eventHandler) : base("com.nd.meetingengine.IRtcUnityEventHandler")
        {
            rtcListener = eventHandler;
        }      


        /// <summary>
        /// The Java side calls proxy methods by name, so these names and parameter lists must match
        /// the IRtcUnityEventHandler interface methods.
        /// </summary>
        private void onRemoteScreenCastStateChanged(string uid , int state)
        {
            rtcListener?.onRemoteScreenCastStateChanged(uid ,state);
        }

        private void onReceivedMsg(string msg)
        {
            rtcListener?.onReceivedMsg(msg);
        }

        public void onAudioVolumeIndication(string uid, bool active, int volume)
        {
            rtcListener?.onAudioVolumeIndication(uid, active, volume);
        }
    }

    

}
