// Stand-in for MicroStation, the host (Bentley.MstnPlatformNET, its Commands, WinForms and native types, and
// Bentley.Internal.MicroStation): a plain stand-in that lets this library's code run outside MicroStation.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.DgnPlatformNET;

namespace Bentley.MstnPlatformNET
{
    public class Session
    {
        private DgnModelRef m_activeModel;

        public static Session Instance { get; } = new Session();

        // The session's active model, an empty one until the host adds levels to it.
        public unsafe DgnModelRef GetActiveDgnModelRef()
        {
            if (null == m_activeModel)
                m_activeModel = new DgnModelRef(new IntPtr(global::Module1.mdlModelRef_create()));

            return m_activeModel;
        }
    }

    public static class InputJournalManager
    {
        private static readonly List<string> s_keyins = new List<string>();

        // The journal of recorded key-ins, oldest first.
        public static IReadOnlyList<string> Keyins => s_keyins;

        public static void RecordKeyin(string keyin)
        {
            s_keyins.Add(keyin);
        }
    }
}

namespace Bentley.MstnPlatformNET.Commands
{
    public interface IMstnCommand
    {
        void Execute(string arg);
        bool CanExecute { get; }
        bool CanDisplay { get; }
        string IconName { get; }
        RscIconSpec IconSpec { get; }
        string Label { get; }
        string Description { get; }
        string AcceleratorString { get; }
    }

    public class RscIconSpec
    {
        public GUI.IconType Type { get; set; }
        public int IconId { get; set; }
        public string TaskId { get; set; }
    }
}

namespace Bentley.MstnPlatformNET.WinForms
{
    // A MicroStation dialog's form. The stand-in has no MicroStation to dock it into: it stays a top level form.
    public class Adapter : Form
    {
        public bool AutoOpen { get; set; }
        public string AutoOpenKeyin { get; set; }

        public void AttachToMicroStation()
        {
        }

        public void DetachFromMicroStation()
        {
        }

        public void Restore()
        {
            WindowState = FormWindowState.Normal;
        }
    }
}

namespace Bentley.MstnPlatformNET.Native.unmanaged
{
    // A native window: its frame (a GCHandle of the stand-in's Form) and the window handle of its content.
    public struct MSWindow
    {
        internal IntPtr m_frame;
        internal IntPtr m_content;
    }

    public struct MSDialog
    {
        internal MSWindow m_window;
    }

    public struct ToolSettingsCallbacks
    {
    }

    public struct DockableWindowHolder
    {
    }
}

namespace Bentley.Internal.MicroStation
{
    public static class HHInterop
    {
        public static void HtmlHelp_DisplayTopic(IntPtr owner, string chmFile, string topic)
        {
            Help.ShowHelp(Control.FromHandle(owner), chmFile, HelpNavigator.Topic, topic);
        }
    }
}
