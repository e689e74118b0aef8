/*
 * A plugin that is initialized, updated through UpdateData, switched on or off by Enable, and
 * closed; it raises AvatarDataAction with text.
 */
using System;

namespace RenbeVik
{
    public interface IPelneNixPlugin
    {
        event Action<string> AvatarDataAction;
        bool Enable { set; get; }
        void Init();
        void UpdateData();
        void SendCloseMsg();
        void Close();
    }
}
