// Example: an add-in's docked WPF panel that lists the levels of the active model, each with a check box that turns
// the level's display on and off. It does the host's part too: it makes the levels in the MicroStation stand-in.
// WPF runs on Windows only.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.WPF;

namespace LevelsExample
{
    public static class Program
    {
        [STAThread]
        public static unsafe void Main()
        {
            // The host's part: a model with a few levels.
            DgnModelRef model = Session.Instance.GetActiveDgnModelRef();
            Bentley.DgnPlatform.DgnModelRef* nativeModel = (Bentley.DgnPlatform.DgnModelRef*)model.GetNative().ToPointer();
            Module1.mdlLevel_create(nativeModel, "Walls", 0xC00000);
            Module1.mdlLevel_create(nativeModel, "Doors", 0x00A000);
            Module1.mdlLevel_create(nativeModel, "Windows", 0x0000C0);

            // The add-in's part: the levels in a list, each level's IsOn bound to a check box, in a docked window.
            FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsOn"));
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding("DisplayName"));

            ListBox levelList = new ListBox();
            levelList.ItemTemplate = new DataTemplate { VisualTree = checkBox };
            levelList.ItemsSource = DgnLevelsViewModelHelper.GetDgnLevelsCollection(model);

            DockableWindow window = new DockableWindow();
            window.Content = levelList;
            window.Closed += (sender, e) => System.Windows.Forms.Application.ExitThread();
            window.AttachAsDockable("Levels");
            window.Show();

            System.Windows.Forms.Application.Run();
        }
    }
}
