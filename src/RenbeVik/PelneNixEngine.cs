/*
 * Init builds a PelneNixPCPlugin and runs its Init. The event, the Enable property and the three
 * methods then forward to that instance through null checks.
 */
using System;

namespace RenbeVik
{
    /// <summary>
    /// Static facade over a single IPelneNixPlugin. Until Init runs, every member does nothing, and
    /// Enable reads false.
    /// </summary>
    public static class PelneNixEngine
    { 
        private static IPelneNixPlugin pelneNixPlugin;
       
        
        /// <summary>
        /// 接受Avatar数据请求
        /// </summary>
        public static event Action<string> AvatarDataAction
        {
            // Handlers added before Init are dropped, not queued, so subscribe only after Init has
            // run.
            add
            {
                if (pelneNixPlugin != null)
                {
                    pelneNixPlugin.AvatarDataAction += value;
                }
            }
            remove
            {
                // Removal goes to whichever instance is current. After Init runs again, a handler
                // attached to the earlier instance can no longer be removed through here.
                if (pelneNixPlugin != null)
                {
                    pelneNixPlugin.AvatarDataAction -= value;
                }
            }
        }

        public static bool Enable
        {
            get
            {
                return pelneNixPlugin != null ? pelneNixPlugin.Enable : false;
            }
            set
            {
                if (pelneNixPlugin != null)
                {
                    pelneNixPlugin.Enable = value;
                }
            }
        }


       

        public static void Init()
        {
           
            // Each call replaces the instance. Event handlers and the Enable value set on the
            // previous one do not carry over.
            pelneNixPlugin = new PelneNixPCPlugin();
            pelneNixPlugin?.Init();
        }


        /// <summary>
        /// 更新数据
        /// </summary>
        public static void UpdateData()
        {
            pelneNixPlugin?.UpdateData();
        }

        /// <summary>
        /// 发送关闭消息
        /// </summary>
        public static void SendCloseMsg()
        {
            pelneNixPlugin?.SendCloseMsg();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public static void Close()
        {
            pelneNixPlugin?.Close();
        }

    }
}
