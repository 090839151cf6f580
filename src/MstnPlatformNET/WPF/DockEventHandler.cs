namespace Bentley.MstnPlatformNET.WPF
    {
    //=======================================================================================
    /// <summary>
    /// Represents the method that handles the DockableWindow.Docking and DockableWindow.Docked events.
    /// </summary>
    //===============+===============+===============+===============+===============+======
    public delegate void DockEventHandler (object sender, DockEventArgs e);
    }
