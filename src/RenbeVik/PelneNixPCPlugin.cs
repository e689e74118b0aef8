/*
 * Drives a companion Windows program through the shared-memory channel provided by
 * EnviromentalParameterUtil. Init starts the executable once, opens the channel under
 * Const.ServerName and registers MsgDelegateFun as the receive handler. Received bytes are cut at
 * the first zero byte and decoded as UTF-8, then raised through AvatarDataAction when the route is
 * AvatarData. Setting Enable writes "1" or "0" to the SwitchWebCamera route. SendCloseMsg writes
 * "Quit" to ApplicationData, and Close shuts the channel and drops all subscribers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace RenbeVik
{
    /// <summary>
    /// 虚拟形象Window支持
    /// </summary>
    public class PelneNixPCPlugin : IPelneNixPlugin
    {
        private const string AVATAR_DATA = "PelneNixData";
        public event Action<string> AvatarDataAction;
        /// <summary>
        /// Keeps the registered delegate instance referenced for as long as the plugin exists,
        /// after Init has returned.
        /// </summary>
        private EnviromentalParameterUtil.MsgDelegate m_handler = null;
        private bool isInit = false;
        private bool enable = false;
        public bool Enable
        {
            // The setter stores the value and sends the camera command.
            set
            {
                enable = value;
                if (value)
                {
                    PlayPelneNix();
                }
                else
                {
                    StopPelneNix();
                }
            }
            get
            {
                return enable;
            }
        }

        public void Init()
        {
            // The companion program is started once, with the shared-memory channel, until Close.
            if (!isInit)
            {
                string ndPath = Path.Combine(Application.dataPath, "../Plugins/PelneNix/Project.exe");
                // Disposing the Process object only releases its handle; the program that was
                // started keeps running.
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = ndPath;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    process.Start();
                }
                Debug.LogError("内存写入初始化");
                EnviromentalParameterUtil.Initialize(Const.ServerName, false);
                m_handler = new EnviromentalParameterUtil.MsgDelegate(MsgDelegateFun);
                EnviromentalParameterUtil.RegMsgHandler(Const.ServerName, m_handler);
                isInit = true;
                // Only the flag is reset here; no camera command is written.
                enable = false;
            }
        }
        public void UpdateData()
        {
            EnviromentalParameterUtil.UpdateData(Const.ServerName);
        }

        public void SendCloseMsg()
        {
            string closeData = "Quit";
            // The byte count matches the encoded array, so the size that is written covers exactly
            // the four bytes of "Quit".
            int nDataSize = Encoding.UTF8.GetByteCount(closeData);
            EnviromentalParameterUtil.WriteData(Const.ServerName, Const.ApplicationData, Encoding.UTF8.GetBytes(closeData), nDataSize);
        }

        public void Close()
        {
            if (isInit)
            {
                EnviromentalParameterUtil.CloseWRParameterCache(Const.ServerName);
                // Clearing the event drops every subscriber, so handlers must subscribe again
                // after a later Init.
                AvatarDataAction = null;
                // Resetting the flag lets a later Init start the program and open the channel
                // again.
                isInit = false;
            }
        }

        private void PlayPelneNix()
        {
            //开启摄像头
            string cameraData = "1";
            // The single character "1" encodes to one byte, so the write size is 1; StopPelneNix
            // sends "0" in the same way.
            int nDataSize = Encoding.UTF8.GetByteCount(cameraData);
            EnviromentalParameterUtil.WriteData(Const.ServerName, Const.SwitchWebCamera, Encoding.UTF8.GetBytes(cameraData), nDataSize);
        }

        private void StopPelneNix()
        {
            //关闭摄像头
            string cameraData = "0";
            int nDataSize = Encoding.UTF8.GetByteCount(cameraData);
            EnviromentalParameterUtil.WriteData(Const.ServerName, Const.SwitchWebCamera, Encoding.UTF8.GetBytes(cameraData), nDataSize);
        }
        private string GetStringFromBytes(byte[] btInput, int nSize, bool bUseUTF8 = false)
        {
            // The text ends at the first zero byte: for bytes "ab\0c" it is "ab".
            int nLength = 0;
            //计算有效数组大小
            for (int index = 0; index < nSize; index++)
            {
                if (btInput[index] == 0)
                {
                    break;
                }
                nLength++;
            }
            //计算出字符串
            string sRet = "nothing";
            // MsgDelegateFun passes true, so incoming data is decoded as UTF-8; Encoding.Default
            // applies only when false is passed.
            Encoding encoding = bUseUTF8 ? Encoding.UTF8 : Encoding.Default;
            if (null != encoding)
            {
                sRet = encoding.GetString(btInput, 0, nLength);
            }
            return sRet;
        }

        private bool MsgDelegateFun(string strRoute, IntPtr pData, int nSize)
        {
            // Copies nSize bytes from the unmanaged pointer into a managed array before decoding.
            byte[] btData = new byte[nSize];
            Marshal.Copy(pData, btData, 0, nSize);
            string strData = GetStringFromBytes(btData, nSize, true);

            if (strRoute == Const.AvatarData)
            {
                // A payload whose first byte is zero decodes to an empty string and is not
                // forwarded.
                if (string.IsNullOrEmpty(strData))
                    return true;
                AvatarDataAction?.Invoke(strData);
            }
            // Returns true for every route, including routes that match no branch.
            return true;
        }
    }   
}
