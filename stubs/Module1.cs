// Stand-in for MicroStation's native MDL functions, which the library reaches as the global class Module1: a plain
// stand-in over a small in-memory level table per model, an undo stack of entry names, and a plain WinForms frame
// for the tool settings dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Bentley.MstnPlatformNET.Native.unmanaged;
using DgnModelRef = Bentley.DgnPlatform.DgnModelRef;

public enum LevelDisplayDialogMode
{
}

public static unsafe class Module1
{
    private class Level
    {
        public uint Id;
        public string Name;
        public uint Color;
        public bool Displayed = true;
        public bool Locked;
        public bool Used;
    }

    private class Model
    {
        public List<Level> Levels = new List<Level>();
        public List<IntPtr> Attachments = new List<IntPtr>();
        public string ActiveFilter;
    }

    private static readonly List<Model> s_models = new List<Model>();
    private static readonly Stack<string> s_undoEntries = new Stack<string>();
    private static readonly Stack<string> s_redoEntries = new Stack<string>();
    private static MSDialog* s_toolSettings;

    private static Model GetModel(DgnModelRef* modelRef)
    {
        return s_models[modelRef->m_index];
    }

    private static Level GetLevel(DgnModelRef* modelRef, uint levelId)
    {
        return GetModel(modelRef).Levels.First(level => level.Id == levelId);
    }

    // Frees a WString's buffer.
    public static void WString_destroy(void* value)
    {
        IntPtr* data = (IntPtr*)value;
        Marshal.FreeHGlobal(*data);
        *data = IntPtr.Zero;
    }

    #region models and levels

    public static DgnModelRef* mdlModelRef_create()
    {
        DgnModelRef* modelRef = (DgnModelRef*)Marshal.AllocHGlobal(sizeof(DgnModelRef));
        modelRef->m_index = s_models.Count;
        s_models.Add(new Model());
        return modelRef;
    }

    public static void mdlRefFile_attach(DgnModelRef* modelRef, DgnModelRef* attachment)
    {
        GetModel(modelRef).Attachments.Add(new IntPtr(attachment));
    }

    public static int mdlRefFile_getAttachmentCount(DgnModelRef* modelRef)
    {
        return GetModel(modelRef).Attachments.Count;
    }

    public static DgnModelRef* mdlRefFile_getAttachment(DgnModelRef* modelRef, int index)
    {
        return (DgnModelRef*)GetModel(modelRef).Attachments[index];
    }

    // Adds a level of the colour 0xRRGGBB, displayed and unlocked, and returns its id.
    public static uint mdlLevel_create(DgnModelRef* modelRef, string name, uint color)
    {
        List<Level> levels = GetModel(modelRef).Levels;
        Level level = new Level { Id = (uint)levels.Count + 1, Name = name, Color = color };
        levels.Add(level);
        return level.Id;
    }

    public static int mdlLevelList_getCount(DgnModelRef* modelRef)
    {
        return GetModel(modelRef).Levels.Count;
    }

    public static uint mdlLevelList_getLevelId(DgnModelRef* modelRef, int index)
    {
        return GetModel(modelRef).Levels[index].Id;
    }

    public static string mdlLevel_getName(DgnModelRef* modelRef, uint levelId)
    {
        return GetLevel(modelRef, levelId).Name;
    }

    public static uint mdlLevel_getColor(DgnModelRef* modelRef, uint levelId)
    {
        return GetLevel(modelRef, levelId).Color;
    }

    public static void mdlLevel_setUsed(DgnModelRef* modelRef, uint levelId, bool used)
    {
        GetLevel(modelRef, levelId).Used = used;
    }

    public static bool mdlLevel_isUsed(DgnModelRef* modelRef, uint levelId)
    {
        return GetLevel(modelRef, levelId).Used;
    }

    // The stand-in shows no view: each level's display state is the same in every display mode.
    public static int mdlLevelList_getDisplayStateByDisplayMode(DgnModelRef* modelRef, uint levelId, LevelDisplayDialogMode mode)
    {
        return GetLevel(modelRef, levelId).Displayed ? 1 : 0;
    }

    public static void mdlLevelList_toggleDisplayed(DgnModelRef* modelRef, uint levelId)
    {
        Level level = GetLevel(modelRef, levelId);
        level.Displayed = !level.Displayed;
    }

    public static bool mdlLevel_isElementLocked(DgnModelRef* modelRef, uint levelId)
    {
        return GetLevel(modelRef, levelId).Locked;
    }

    public static void mdlLevelList_toggleLocked(DgnModelRef* modelRef, uint levelId)
    {
        Level level = GetLevel(modelRef, levelId);
        level.Locked = !level.Locked;
    }

    // The active level filter: level names that match it, where * stands for any text; null lets every level pass.
    public static void mdlLevelFilter_setActive(DgnModelRef* modelRef, string filter)
    {
        GetModel(modelRef).ActiveFilter = filter;
    }

    public static bool mdlLevelFilter_passesActiveFilter(DgnModelRef* modelRef, uint levelId)
    {
        string filter = GetModel(modelRef).ActiveFilter;
        string pattern = "^" + Regex.Escape(filter ?? "*").Replace("\\*", ".*") + "$";
        return Regex.IsMatch(GetLevel(modelRef, levelId).Name, pattern, RegexOptions.IgnoreCase);
    }

    #endregion

    #region undo

    public static void mdlUndo_pushEntry(string name)
    {
        s_undoEntries.Push(name);
        s_redoEntries.Clear();
    }

    // The name of the entry that undo would undo next, or null.
    public static string mdlUndo_getTopEntryName()
    {
        return s_undoEntries.Count > 0 ? s_undoEntries.Peek() : null;
    }

    public static void mdlUndo_undo()
    {
        if (s_undoEntries.Count > 0)
            s_redoEntries.Push(s_undoEntries.Pop());
    }

    public static void mdlUndo_redo()
    {
        if (s_redoEntries.Count > 0)
            s_undoEntries.Push(s_redoEntries.Pop());
    }

    #endregion

    #region native windows

    public static double mdlNativeWindow_getDPIHeightFactor()
    {
        using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            return graphics.DpiY / 96.0;
    }

    // MicroStation's tool settings dialog, a plain frame here.
    public static MSDialog* mdlDialog_getToolSettings()
    {
        if (null == s_toolSettings)
        {
            Form frame = new Form { Text = "Tool Settings", FormBorderStyle = FormBorderStyle.FixedToolWindow };
            s_toolSettings = (MSDialog*)Marshal.AllocHGlobal(sizeof(MSDialog));
            s_toolSettings->m_window.m_frame = GCHandle.ToIntPtr(GCHandle.Alloc(frame));
            s_toolSettings->m_window.m_content = IntPtr.Zero;
            frame.Show();
        }

        return s_toolSettings;
    }

    // Sets the control (by its window handle) that attachContent puts into the window.
    public static void mdlNativeWindow_setContent(MSWindow* window, IntPtr contentHandle)
    {
        window->m_content = contentHandle;
    }

    private static Form GetFrame(MSWindow* window)
    {
        return (Form)GCHandle.FromIntPtr(window->m_frame).Target;
    }

    public static void mdlNativeWindow_detachContent(MSWindow* window)
    {
        GetFrame(window).Controls.Remove(Control.FromHandle(window->m_content));
    }

    // Puts the content back into the window, which takes the content's size.
    public static void mdlNativeWindow_attachContent(MSWindow* window, bool activate)
    {
        Form frame = GetFrame(window);
        Control content = Control.FromHandle(window->m_content);
        frame.Controls.Add(content);
        frame.ClientSize = content.Size;
        if (activate)
            frame.Activate();
    }

    #endregion
}
