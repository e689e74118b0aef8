/*
 * Declares stdcall P/Invoke bindings into the native SREnviromentalParameter library, each
 * returning an ErrorState code that callers should check. Every call names the SR server by a
 * UTF-8 string. Initialize sets up a connection and says whether this process runs as the data
 * cache server; RegMsgHandler, WriteData, UpdateData and CloseWRParameterCache then act on that
 * same server name. The AlreadyInitialized and NotInitialized codes report calls made out of order
 * relative to Initialize.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
public class EnviromentalParameterUtil
{
    public enum ErrorState
    {
        UnKnown = -1,
        OK = 0,               // 成功
        AlreadyInitialized = 1,
        NotInitialized = 2,
    }

    /// <summary>
    /// The route arrives as an ANSI (LPStr) string, while the calls below send UTF-8. pData points
    /// to nSize native bytes; use Marshal.Copy to get them as managed bytes. Keep a reference to
    /// any delegate passed to RegMsgHandler for as long as native code may call it, or the garbage
    /// collector can free it.
    /// </summary>
    public delegate bool MsgDelegate(
        [MarshalAs(UnmanagedType.LPStr)] string pRoute,
        IntPtr pData,
        int nSize);


    [DllImport("SREnviromentalParameter", EntryPoint = "Initialize", CallingConvention = CallingConvention.StdCall)]
    public static extern ErrorState Initialize(
       [MarshalAs(UnmanagedType.LPUTF8Str)]string szServerName,        // [in] SR服务器名
       bool bServer                                                    // [in] 是否作为数据缓存服务器运行
       );

    [DllImport("SREnviromentalParameter", EntryPoint = "RegMsgHandler", CallingConvention = CallingConvention.StdCall)]
    public static extern ErrorState RegMsgHandler(
       [MarshalAs(UnmanagedType.LPUTF8Str)]string szServerName,        // [in] SR服务器名
       MsgDelegate pFunc                                               // [in] 消息响应的回调
       );

    [DllImport("SREnviromentalParameter", EntryPoint = "CloseWRParameterCache", CallingConvention = CallingConvention.StdCall)]
    public static extern ErrorState CloseWRParameterCache(
        [MarshalAs(UnmanagedType.LPUTF8Str)]string szServerName);

    /// <summary>
    /// nSize is the byte count the native side reads from msg, so it should not exceed msg.Length.
    /// </summary>
    [DllImport("SREnviromentalParameter", EntryPoint = "WriteData", CallingConvention = CallingConvention.StdCall)]
    public static extern ErrorState WriteData(
       [MarshalAs(UnmanagedType.LPUTF8Str)]string szServerName,         // [in] SR服务器名
       [MarshalAs(UnmanagedType.LPUTF8Str)]string cacheName,            // [in] 环境缓存数据名称
       byte[] msg,                                                      // [in] 消息内容
       int nSize                                                        // [in] 消息长度
       );

    [DllImport("SREnviromentalParameter", EntryPoint = "UpdateData", CallingConvention = CallingConvention.StdCall)]
    public static extern ErrorState UpdateData(
       [MarshalAs(UnmanagedType.LPUTF8Str)]string szServerName          // [in] SR服务器名
       );
}
