/*
 * Hosts a WPF user control in MicroStation in one of two ways, each wrapping it in a WinForms
 * ElementHost. AttachAsDockable puts it inside a nested DockableAdapter form attached to
 * MicroStation, and AttachAsWindowContent hands it to a Windowing WindowContent as a standalone
 * window. DockableAdapter receives dock, undock and auto-hide callbacks and relays them to the
 * window's protected virtual On methods. Those methods call raise_ helpers, which invoke the
 * public events stored in private delegate fields. The WinForms Activated, Deactivate, FormClosing
 * and FormClosed events are translated into the inherited OnActivated, OnDeactivated, OnClosing
 * and OnClosed notifications. Activate, Hide, Show, DockPosition and AutoOpen act only after
 * AttachAsDockable has run, and otherwise do nothing or return defaults.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Threading;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.WinForms;
using Bentley.MstnPlatformNET.Native.unmanaged;
using Bentley.Internal.MicroStation;
using Bentley.Windowing;
using Bentley.UI;
using Bentley.UI.Vendor.Wpf.App;
using WinF = System.Windows.Forms;
using Windowing = Bentley.Windowing;

namespace Bentley.MstnPlatformNET.WPF
    {
    //=======================================================================================
    /// <summary>
    /// This class defines the EventArgs to be used with the DockableWindow.Docking and DockableWindow.Docked events.
    /// </summary>
    //===============+===============+===============+===============+===============+======
    public class DockEventArgs : System.EventArgs
        {
        /// <summary>
        /// Set once by the constructor and never changed, so handlers receive a snapshot of the
        /// position at the moment the event was raised.
        /// </summary>
        private GuiDockPosition m_dockPosition;

        //=====================================================================================
        /// <summary>
        /// Constructor for DockEventArgs.
        /// </summary>
        /// <param name="dockPosition">
        /// The GuiDockPosition hosting the DockableWindow.
        /// </param>
        /// <remarks>
        /// This class contains a constructor for DockEventArgs with the GuiDockPosition.
        /// </remarks>
        //+---------------+---------------+---------------+---------------+---------------+------        
        public DockEventArgs (GuiDockPosition dockPosition)
            { 
            m_dockPosition = dockPosition; 
            }
        
        /// <summary>
        /// This can be NotDocked even in a Docking or Docked event, because only the Top, Bottom,
        /// Left and Right dock styles map to a docked position.
        /// </summary>
        public GuiDockPosition DockPosition { get { return m_dockPosition; } }
        }

    //=======================================================================================
    /// <summary>
    /// DockableWindow adds the functionality for a WPF UserControl to be docked with the MicroStation Modeless Dialogs, or
    /// as a stand alone Window via the top level frame of MicroStation.
    /// </summary>
    /// <remarks>
    /// DockableWindow is a standalone class so it can be hosted within any Panel in XAML as a wpf control if
    /// they can add a reference to the MstnManaged dll that contains DockableWindow.  If
    /// they do want to host it in XAML and have it openable from a modeless dialog in MicroStation the MS host control will have to implement the
    /// IDockableHost interface.  <see cref="Bentley.MstnPlatformNET.WPF.IDockableHost"/>
    /// </remarks>
    //=======================================================================================
    //+===============+===============+===============+===============+===============+======    
    public class DockableWindow : HostedControl, IDisposable
        {        
        /// <summary>
        /// Backing delegates for the explicit add and remove accessors below. Each public event
        /// adds to and removes from one of these fields, and the matching raise_ method invokes it.
        /// </summary>
        event Windowing.ContentCloseEventHandler m_contentCloseEvent;
        event DockEventHandler m_dockingEvent;
        event DockEventHandler m_dockedEvent;
        event EventHandler m_undockingEvent;
        event EventHandler m_undockedEvent;
        event EventHandler m_autoHideChangingEvent;
        event EventHandler m_autoHideChangedEvent;

        /// <summary>
        /// Add an event handler to trap ContentCloseQuery events.
        /// </summary>
        /// <remarks>
        /// This method will not be used if the DockableWindow is not being used as a SmartPanel.  It is used to detect
        /// the correct time to trigger SettingsChanged event callbacks on ISmartPanelEditor implementations /&lt; <see cref="ISmartPanelEditor"/>
        /// </remarks>
        /// <returns> </returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public event Windowing.ContentCloseEventHandler ContentCloseQuery
            {
            // Explicit accessors store subscribers in the private field, so derived classes reach
            // the event only through raise_ContentCloseQuery.
            add { m_contentCloseEvent += value; }
            remove { m_contentCloseEvent -= value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected void raise_ContentCloseQuery (object sender, Windowing.ContentCloseEventArgs e)
            {
            // The delegate is copied to a local before the null test, so a handler removed between
            // the test and the call cannot leave a null delegate to invoke. The other raise_
            // methods use the same pattern.
            var handler = m_contentCloseEvent;
            if (null != handler)
                handler (sender, e);
            }

        /// <summary>
        /// Add an event handler for when the DockableWindow is docking to the main MicroStation
        /// user interface.
        /// </summary>
        /// <returns> 
        /// The GuiDockingPosition will be passed into the event argument.  This can be used to determine
        /// the correct size and layout for the content being hosted.
        /// </returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public event DockEventHandler Docking
            {
            add { m_dockingEvent += value; }
            remove { m_dockingEvent -= value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected void raise_Docking (object sender, DockEventArgs e)
            {
            // Reached through OnDocking before the adapter stores the new position, so
            // DockPosition still reports the previous position while these handlers run.
            var handler = m_dockingEvent;
            if (null != handler)
                handler (sender, e);
            }

        /// <summary>
        /// Add an event handler for when the DockableWindow has docked to the main MicroStation
        /// user interface.
        /// </summary>
        /// <returns>
        /// The GuiDockingPosition will be passed into the event argument.  This can be used to determine
        /// the correct size and layout for the content being hosted.
        /// </returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public event DockEventHandler Docked
            {
            add { m_dockedEvent += value; }
            remove { m_dockedEvent -= value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected void raise_Docked (object sender, DockEventArgs e)
            {
            // Reached through OnDocked after the adapter has cached the new position, so
            // DockPosition already equals e.DockPosition here.
            var handler = m_dockedEvent;
            if (null != handler)
                handler (sender, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public event EventHandler Undocking
            {
            add { m_undockingEvent += value; }
            remove { m_undockingEvent -= value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected void raise_Undocking (object sender, EventArgs e)
            {
            // Raised before the adapter resets its position, so DockPosition still reports the
            // side being left.
            var handler = m_undockingEvent;
            if (null != handler)
                handler (sender, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public event EventHandler Undocked
            {
            add { m_undockedEvent += value; }
            remove { m_undockedEvent -= value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected void raise_Undocked (object sender, EventArgs e)
            {
            // Raised after the adapter has reset its position, so DockPosition returns NotDocked
            // in these handlers.
            var handler = m_undockedEvent;
            if (null != handler)
                handler (sender, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public event EventHandler AutoHideChanging
            {
            add { m_autoHideChangingEvent += value; }
            remove { m_autoHideChangingEvent -= value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected void raise_AutoHideChanging (object sender, EventArgs e)
            {
            // Handlers get an empty EventArgs; the AutoHideState the adapter receives is not
            // passed on.
            var handler = m_autoHideChangingEvent;
            if (null != handler)
                handler (sender, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public event EventHandler AutoHideChanged
            {
            add { m_autoHideChangedEvent += value; }
            remove { m_autoHideChangedEvent -= value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected void raise_AutoHideChanged (object sender, EventArgs e)
            {
            // Like AutoHideChanging, this carries no state, so a handler must query the host
            // itself if it needs the new auto-hide state.
            var handler = m_autoHideChangedEvent;
            if (null != handler)
                handler (sender, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        // Stuff for managed world....        
        System.Windows.Forms.Integration.ElementHost m_elementHost;
        /// <summary>
        /// Set only by AttachAsDockable. While it is null, Activate returns false, Hide and Show do
        /// nothing, DockPosition is NotDocked and the AutoOpen properties are ignored.
        /// </summary>
        DockableAdapter              m_dockableAdapter;
        /// <summary>
        /// Adapter supplied through the Adapter setter; it is used only while m_dockableAdapter is
        /// null.
        /// </summary>
        Adapter                      m_adapter;
        /// <summary>
        /// Set only by AttachAsWindowContent. Close prefers it over the dockable adapter when both
        /// exist.
        /// </summary>
        WindowContent                m_windowContent;        
        /// <summary>
        /// Help file and topic read by HelpExecuted. They are set by SetHelpInfo or the ChmFile and
        /// HelpTag properties.
        /// </summary>
        string                       m_chmFile; 
        string                       m_helpTag;
        unsafe DockableWindowHolder* m_holder;
        
        /// <summary>
        /// Creates a DockableWindow.
        /// </summary>
        /// <returns> </returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public DockableWindow ()
            {
            // Registered on the tunneling preview event, so Escape is seen here before any child
            // control inside the window gets it.
            this.PreviewKeyDown += new KeyEventHandler (PreviewKeyDownHandler);
            // The dark-theme check runs once, at construction, so a theme change afterwards does
            // not update this background.
            if (Bentley.UI.Vendor.Wpf.App.BentleyApplication.IsDarkThemeApplied)
                {
                // Generates black for any pertinent items in WPF.               
                this.Background = Brushes.DimGray;
                }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        /// <summary>
        /// Docks this window with the MicroStation Modeless Dialogs: hosts it in a DockableAdapter attached to MicroStation.
        /// </summary>
        /// <param name="title">The title of the dialog.</param>
        //+---------------+---------------+---------------+---------------+---------------+------
        public void AttachAsDockable (string title)
            {
            // Each call creates a new ElementHost whose child is this control. Fill makes the host
            // cover the adapter's whole client area as the adapter is resized.
            m_elementHost = new System.Windows.Forms.Integration.ElementHost ();
            m_elementHost.Child = this;
            m_elementHost.Dock = WinF.DockStyle.Fill;

            // The adapter keeps this window as a back-reference so its dock and auto-hide
            // callbacks can reach the protected On methods.
            m_dockableAdapter = new DockableAdapter (this);
            // The title becomes the Text of the WinForms form that MicroStation shows.
            m_dockableAdapter.Text = title;
            m_dockableAdapter.Controls.Add (m_elementHost);
            // These four converters turn the form's WinForms events into the inherited
            // HostedControl notifications, with this window behind them rather than the adapter.
            m_dockableAdapter.Activated += new EventHandler (ActivatedEventConverter);
            m_dockableAdapter.Deactivate += new EventHandler (DeactivateEventConverter);
            m_dockableAdapter.FormClosing += new WinF.FormClosingEventHandler (ClosingEventConverter);
            m_dockableAdapter.FormClosed += new WinF.FormClosedEventHandler (ClosedEventConverter);
            // Attachment comes last, after the content, title and event handlers are all in place
            // on the form.
            m_dockableAdapter.AttachToMicroStation ();
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        /// <summary>
        /// Shows this window as a stand alone Window via the top level frame of MicroStation, in a Windowing.WindowContent.
        /// </summary>
        /// <param name="title">The title of the window.</param>
        //+---------------+---------------+---------------+---------------+---------------+------
        public void AttachAsWindowContent (string title)
            {
            // No DockStyle is set on this path; the WindowContent receives the host and title as
            // they are, and m_dockableAdapter stays null.
            m_elementHost = new System.Windows.Forms.Integration.ElementHost ();
            m_elementHost.Child = this;

            m_windowContent = new WindowContent (m_elementHost, title);
            // The WindowContent's close query is re-raised through ContentCloseForwarder, so
            // subscribers to ContentCloseQuery see this DockableWindow as sender.
            m_windowContent.ContentCloseQuery += new Windowing.ContentCloseEventHandler (ContentCloseForwarder);
            }

        /// <summary>
        /// Detach the wpf UI Host form mdidirector to destroy the dialog.
        /// </summary>
        /// <returns> </returns>
        //+---------------+---------------+---------------+---------------+---------------+------       
        public override void Detach ()
            {
            // Goes through the Adapter property, so it detaches the dockable adapter if there is
            // one, otherwise any adapter set through the setter. With only a WindowContent host it
            // does nothing.
            if (null != Adapter)
                {
                Adapter.DetachFromMicroStation ();
                }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public virtual void SetHelpInfo (string chmFile, string helpTag)
            {
            // Each call stores the help values and adds another Help, Undo and Redo binding to
            // CommandBindings; calling it twice leaves two of each.
            m_chmFile = chmFile;
            m_helpTag = helpTag;

            // The Help binding is always executable and opens the stored topic through
            // HelpExecuted.
            CommandBinding helpBinding = new CommandBinding (ApplicationCommands.Help);
            helpBinding.CanExecute += new CanExecuteRoutedEventHandler (CanHelpExecute);
            helpBinding.Executed += new ExecutedRoutedEventHandler (HelpExecuted);

            this.CommandBindings.Add (helpBinding);

            // Undo and Redo are bound only here, so this control handles those commands only after
            // SetHelpInfo has been called.
            CommandBinding undoBinding = new CommandBinding (ApplicationCommands.Undo);
            undoBinding.CanExecute += new CanExecuteRoutedEventHandler (CanUndoExecute);
            undoBinding.Executed += new ExecutedRoutedEventHandler (UndoExecuted);

            this.CommandBindings.Add (undoBinding);

            CommandBinding redoBinding = new CommandBinding (ApplicationCommands.Redo);
            redoBinding.CanExecute += new CanExecuteRoutedEventHandler (CanRedoExecute);
            redoBinding.Executed += new ExecutedRoutedEventHandler (RedoExecuted);

            this.CommandBindings.Add (redoBinding);
            }

        //+---------------+---------------+---------------+---------------+---------------+------        
        public override bool Activate ()
            {
            // Only the dockable host can be activated; on the WindowContent path or before
            // attachment this returns false.
            if (null != m_dockableAdapter)
                {
                m_dockableAdapter.Activate ();
                return true;
                }
            
            return false;
            }

        //+---------------+---------------+---------------+---------------+---------------+------        
        public override void Close ()
            {
            // WindowContent wins when both hosts exist. When neither exists, Close has no effect.
            if (null != m_windowContent)
                m_windowContent.Close ();
            else
                {
                if (null != m_dockableAdapter)
                    m_dockableAdapter.Close ();
                }
            }

        //+---------------+---------------+---------------+---------------+---------------+------        
        public override void Hide ()
            {
            // Only the dockable adapter is hidden; a WindowContent host is not affected.
            if (null != m_dockableAdapter)
                m_dockableAdapter.Hide ();
            }

        //+---------------+---------------+---------------+---------------+---------------+------        
        public override void Show ()
            {
            // Show comes first and Restore follows only when the form is minimized, so a minimized
            // dialog comes back at its normal size.
            if (null != m_dockableAdapter)
                m_dockableAdapter.Show ();

            if (null != m_dockableAdapter && m_dockableAdapter.WindowState == WinF.FormWindowState.Minimized)
                m_dockableAdapter.Restore ();
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        /// <summary>
        /// The Adapter that is really hosting this dockable.
        /// </summary>
        /// <remarks>
        /// This is a null pointer if you are hosting this as a Windowing.WindowContent
        /// </remarks>
        /// <returns> </returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public Bentley.MstnPlatformNET.WinForms.Adapter Adapter
            { 
            // The dockable adapter takes precedence, so a value set after AttachAsDockable is
            // stored but not returned while m_dockableAdapter exists. The property returns null
            // when neither adapter is set.
            get { return m_dockableAdapter ?? m_adapter; }
            set { m_adapter = value; }
            }

        /// <summary>
        /// Position that the DockableWindow is docked.
        /// </summary>
        /// <returns> Current position that the dialog is docked, undocked returns GuiDockPosition.NotDocked</returns>
        /// <remarks> Check out GuiDockPosition enumeration graph for the position mapping.</remarks>
        //+---------------+---------------+---------------+---------------+---------------+------  
        public GuiDockPosition DockPosition
            {
            get
                {
                    // Reads the adapter's cached position, which changes only in its OnDocked and
                    // OnUndocked callbacks.
                    return (null != m_dockableAdapter) ? m_dockableAdapter.DockPosition : GuiDockPosition.NotDocked;
                }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        /// <summary>
        /// The physical host control for in the WPF framework.
        /// </summary>
        /// <returns> </returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public System.Windows.Forms.Integration.ElementHost ElementHost { get { return m_elementHost; } }

        //+---------------+---------------+---------------+---------------+---------------+------
        /// <summary>
        /// If used as a stand alone Window.Content, or WPF panel, the underlying window content.
        /// </summary>
        /// <returns> Content if used as a standalone Window or null if used as a dockable</returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public WindowContent WindowContent { get { return m_windowContent; } }

        /// <summary>
        /// The help file used when launched from the dialog.
        /// </summary>
        /// <returns> the HTML help file i.e. mdl.chm</returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public string ChmFile
            {
            // Changing this does not add command bindings; it only changes the file passed at the
            // next Help command.
            get { return m_chmFile; }
            set { m_chmFile = value; }
            }

        /// <summary>
        /// The help file topic name for looking up help.
        /// </summary>
        /// <returns> the HTML help file topic i.e. mdldhelp.chm::/globals/Using_help_for_MDL_ding_addresses.html</returns>
        //+---------------+---------------+---------------+---------------+---------------+------
        public string HelpTag
            {
            get { return m_helpTag; }
            set { m_helpTag = value; }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public void SetAsOwner (Window child, [MarshalAs(UnmanagedType.U1)] bool centerChild)
            {
            // Does nothing when the child is null or no adapter exists, which includes a control
            // hosted only as a WindowContent.
            if (null != child && null != Adapter)
                {
                // The adapter's native window handle becomes the Win32 owner of the WPF window,
                // which keeps the child above the adapter and minimizes it along with the adapter.
                IntPtr owner = Adapter.Handle;

                WindowInteropHelper interopHelper = new WindowInteropHelper (child);
                interopHelper.Owner = owner;

                // Without centerChild, the child keeps whatever startup location it was given.
                if (centerChild)
                    {
                    // Manual stops WPF from overriding the position that CenterChildWindow sets.
                    child.WindowStartupLocation = WindowStartupLocation.Manual;
                    // Centering waits for SourceInitialized because the PresentationSource and its
                    // device transform exist only once the child's window handle has been created.
                    child.SourceInitialized += new EventHandler (CenterChildWindow);
                    }
                }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        private void CenterChildWindow (object sender, EventArgs args)
            {
            // The sender is the child window whose SourceInitialized event fired.
            Window child = (Window) sender;
            // Read once into a local, so the null test and the coordinate reads use the same
            // adapter.
            var adapter = Adapter;

            if (null != adapter)
                {
                // The adapter's bounds are in device pixels, the child's position in device independent units.
                Matrix fromDevice = PresentationSource.FromVisual (child).CompositionTarget.TransformFromDevice;
                // The center is found in device pixels and then converted. For example, an adapter
                // at Left 100, Top 50 with size 400 by 300 has its center at (300, 200); at 150%
                // scaling, TransformFromDevice divides by 1.5, giving about (200, 133.3).
                Point center = fromDevice.Transform (new Point (adapter.Left + adapter.Width / 2.0, adapter.Top + adapter.Height / 2.0));

                // Half the child's size is subtracted so the child's center lands on that point.
                // Continuing the example, a child 200 wide gets Left = 200 - 100 = 100.
                child.Left = center.X - child.ActualWidth / 2.0;
                child.Top = center.Y - child.ActualHeight / 2.0;
                }

            // The handler unsubscribes itself so centering happens only once. Removing a new
            // delegate instance works because delegates compare equal when their target and method
            // match.
            child.SourceInitialized -= new EventHandler (CenterChildWindow);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        private void PreviewKeyDownHandler (object sender, KeyEventArgs args)
            {
            // Escape clears WPF keyboard focus instead of passing the key on. Marking it handled
            // stops any child control from also reacting to it.
            if (Key.Escape == args.Key)
                {
                // Give the keyboard back to MicroStation.
                Keyboard.ClearFocus ();
                args.Handled = true;
                }
            }

        #region protected methods

        //=====================================================================================
        /// <summary>
        /// Property to auto open a keyin at MicroStation start to create a dialog if this Dockable is defined as a personal WPF plug-in.
        /// </summary>
        /// <remarks>
        /// If you want to be able to send this down the Subscription API in .skw then you must have an Bentley.MSIService.ISubscription implementation that
        /// utilizes this property.  
        /// </remarks>
        //+---------------+---------------+---------------+---------------+---------------+------
        protected override bool AutoOpen
            { 
            get
                {
                // Defaults to false and reads the adapter only when one exists, so this is false
                // before AttachAsDockable or on the WindowContent path.
                bool isAutoOpen = false;
                
                if (m_dockableAdapter != null)
                   isAutoOpen = m_dockableAdapter.AutoOpen;

                return isAutoOpen;            
                } 
            set
                {
                // Without a dockable adapter the value is dropped rather than stored, so it must
                // be set after AttachAsDockable.
                if (m_dockableAdapter != null)
                    m_dockableAdapter.AutoOpen = value;
                }
            }

        //=====================================================================================
        /// <summary>
        /// Property to auto open a keyin at MicroStation start to create if this Dockable is defined as a personal WPF plug-in
        /// </summary>
        /// <remarks>
        /// This should be set to launch a command that makes sense like a MDL command or primary tool keyins. i.e. DWGRENDER ATTACH
        /// </remarks>
        //+---------------+---------------+---------------+---------------+---------------+------
        protected override string AutoOpenKeyin
            { set
                {
                // Write-only, and like AutoOpen the value is discarded unless AttachAsDockable has
                // already run.
                if (m_dockableAdapter != null)
                    m_dockableAdapter.AutoOpenKeyin = value;
                }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnDocking (DockEventArgs e)
            {
            // These On methods are virtual; an override that does not call the base method stops
            // the matching public event from being raised.
            raise_Docking (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnDocked (DockEventArgs e)
            {
            raise_Docked (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnUndocking (EventArgs e)
            {
            raise_Undocking (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnUndocked (EventArgs e)
            {
            raise_Undocked (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnAutoHideChanging (EventArgs e)
            {
            raise_AutoHideChanging (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnAutoHideChanged (EventArgs e)
            {
            raise_AutoHideChanged (this, e);
            }

        #endregion

        #region Adapter Private methods
        //=====================================================================================
        //+===============+===============+===============+===============+===============+======
        [Bentley.UI.Attributes.DialogInformation (Status=Bentley.UI.Attributes.DialogInformationStatus.Preview, EnglishTitle = "WPF DockableAdapter", SourceFile = "$Source: mstn/mscore/clr/MicroStation/WPF/DockableWindow.h $")]
        class DockableAdapter : Adapter, Windowing.Docking.IDockChangeListener, Windowing.Docking.IAutoHideListener, Windowing.Docking.IFocusListener
            {
            /// <summary>
            /// Back-reference set by the constructor, used to reach the window's protected On
            /// methods.
            /// </summary>
            DockableWindow m_dockableWindow;
            /// <summary>
            /// Starts as NotDocked and changes only in OnDocked and OnUndocked, never in OnDocking
            /// or OnUndocking.
            /// </summary>
            GuiDockPosition m_dockPosition = GuiDockPosition.NotDocked;

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public DockableAdapter (DockableWindow window) : base ()
                {                
                m_dockableWindow = window;
                }

            public GuiDockPosition DockPosition 
                { 
                get
                    {
                    return m_dockPosition;
                    }
                }            

            #region IDockChangeListener Interface
            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public void OnDocking (WinF.Control newParent, WinF.DockStyle where)
                {
                // The new parent is ignored; only the dock style decides the position reported to
                // handlers.
                GuiDockPosition dockPosition = DockStyleToDockPosition (where);
                
                // The cached position is not changed here, so Docking handlers still see the old
                // position through DockPosition.
                m_dockableWindow.OnDocking (new DockEventArgs (dockPosition));                
                }

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public void OnDocked (WinF.Control newParent, WinF.DockStyle where)
                {
                GuiDockPosition dockPosition = DockStyleToDockPosition (where);                
                // Cached before the window is told, so Docked handlers reading DockPosition get
                // the same value as the event argument.
                m_dockPosition = dockPosition;
                
                m_dockableWindow.OnDocked (new DockEventArgs (dockPosition));
                }

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public void OnUndocking (WinF.Control newParent)
                {
                // Only a plain EventArgs is passed on, so Undocking handlers do not learn the new
                // parent.
                m_dockableWindow.OnUndocking (new EventArgs ());
                }

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public void OnUndocked (WinF.Control newParent)
                {
                // Reset before Undocked is raised, so handlers see NotDocked.
                m_dockPosition = GuiDockPosition.NotDocked; 
                
                m_dockableWindow.OnUndocked (new EventArgs ());
                }

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public void OnParentClosing (System.ComponentModel.CancelEventArgs e)
                {
                }
            #endregion

            #region IAutoHideListener Interface
            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public void OnAutoHideChanging (Windowing.Docking.AutoHideState autoHideState)
                {                                               
                // The auto-hide state argument is dropped at this point, in both this callback and
                // OnAutoHideChanged.
                m_dockableWindow.OnAutoHideChanging (new EventArgs ());
                }

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public void OnAutoHideChanged (Windowing.Docking.AutoHideState autoHideState)
                {
                m_dockableWindow.OnAutoHideChanged (new EventArgs ());
                }

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            [return:MarshalAs(UnmanagedType.U1)]
            public virtual bool IsAutoHideAllowedToExpand ()
                {           
                // Auto-hide is always allowed to expand; a subclass can override this to refuse.
                return true;
                }            

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            [return:MarshalAs(UnmanagedType.U1)]
            public virtual bool IsAutoHideAllowedToCollapse ()
                {                
                // Collapsing is likewise always allowed unless a subclass overrides it.
                return true;
                }

            #endregion

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public virtual void SetFocus ()
                {
                // Focus requests are answered by activating the adapter form through its inherited
                // Activate.
                Activate ();
                }

            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            public virtual void RemoveFocus ()
                {
                }
            #endregion
            #region Private Methods
            //=====================================================================================
            //+===============+===============+===============+===============+===============+======
            private GuiDockPosition DockStyleToDockPosition (WinF.DockStyle where)
                {
                // Starts as NotDocked and changes only for the four edge styles; for example
                // DockStyle.Fill or DockStyle.None returns NotDocked.
                GuiDockPosition guiDockPosition = GuiDockPosition.NotDocked;

                switch (where)
                    {
                    case WinF.DockStyle.Top:
                        guiDockPosition = GuiDockPosition.Top;
                        break;

                    case WinF.DockStyle.Bottom:
                        guiDockPosition = GuiDockPosition.Bottom;
                        break;

                    case WinF.DockStyle.Left:
                        guiDockPosition = GuiDockPosition.Left;
                        break;

                    case WinF.DockStyle.Right:
                        guiDockPosition = GuiDockPosition.Right;
                        break;
                    }

                return guiDockPosition;
                }
            #endregion
            } // End private ADAPTER class
        #region Event to delegate converters
        //+---------------+---------------+---------------+---------------+---------------+------
        void ContentCloseForwarder (object sender, Windowing.ContentCloseEventArgs e)
            {
            // The WindowContent's sender is replaced with this window; the original event
            // arguments are passed through unchanged.
            raise_ContentCloseQuery (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        void ActivatedEventConverter (object sender, EventArgs args)
            {
            // A new empty EventArgs is passed rather than the WinForms one, so handlers do not see
            // the form's arguments.
            OnActivated (new EventArgs ());
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        void ClosedEventConverter (object sender, WinF.FormClosedEventArgs args)
            {
            OnClosed (new EventArgs ());
            }
        
        //+---------------+---------------+---------------+---------------+---------------+------
        void ClosingEventConverter (object sender, WinF.FormClosingEventArgs formClosingEventArgs)
            {
            // The CancelEventArgs is seeded with the current Cancel value, so a cancellation
            // already requested survives the call.
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs (formClosingEventArgs.Cancel);
            OnClosing (args);

            // The result is copied back so WinForms acts on it. For example, a handler that sets
            // Cancel to true keeps the form open.
            formClosingEventArgs.Cancel = args.Cancel;
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        void DeactivateEventConverter (object sender, EventArgs args)
            {
            OnDeactivated (new EventArgs ());
            }
        #endregion
           
        #region help handling
        //=====================================================================================
        //+===============+===============+===============+===============+===============+======
        private void CanHelpExecute (object sender, CanExecuteRoutedEventArgs args)
            {
            // Help is always enabled, even when no help file has been set.
            args.CanExecute = true;
            }

        //=====================================================================================
        //+===============+===============+===============+===============+===============+======
        private void HelpExecuted (object sender, ExecutedRoutedEventArgs args)
            {
            // Uses the dockable adapter's handle when there is one, otherwise the ElementHost's
            // handle from the WindowContent path. The current ChmFile and HelpTag values are
            // passed along.
            HHInterop.HtmlHelp_DisplayTopic ((null != m_dockableAdapter) ? m_dockableAdapter.Handle : m_elementHost.Handle, this.ChmFile, this.HelpTag);
            // Marking the command handled stops it from routing further up the element tree.
            args.Handled = true;
            }

        //=====================================================================================
        //+===============+===============+===============+===============+===============+======
        private void CanUndoExecute (object sender, CanExecuteRoutedEventArgs args)
            {            
            // Undo is always enabled here; this binding does not check whether there is anything
            // to undo.
            args.CanExecute = true;
            }

        //=====================================================================================
        //+===============+===============+===============+===============+===============+======
        private void UndoExecuted (object sender, ExecutedRoutedEventArgs args)
            {
            // The WPF Undo command is forwarded to Module1.mdlUndo_undo instead of being handled
            // within WPF.
            global::Module1.mdlUndo_undo ();
            args.Handled = true;
            }

        //=====================================================================================
        //+===============+===============+===============+===============+===============+======
        private void CanRedoExecute (object sender, CanExecuteRoutedEventArgs args)
            {
            // Redo, like Undo, is always reported as executable.
            args.CanExecute = true;
            }

        //=====================================================================================
        //+===============+===============+===============+===============+===============+======
        private void RedoExecuted (object sender, ExecutedRoutedEventArgs args)
            {
            // The WPF Redo command is forwarded to Module1.mdlUndo_redo and then marked handled.
            global::Module1.mdlUndo_redo ();
            args.Handled = true;
            }
        #endregion
        
        /// <summary>
        /// Exactly one branch runs: true frees managed resources and false frees native ones. The
        /// attribute lets corrupted-state exceptions be caught inside this method.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                FreeManagedResources ();
            else
                FreeNativeResources ();
            }
            
        //------------------------------------------------------------------------+
        //  Function Name   Dispose                                               |
        //------------------------------------------------------------------------+
        public void Dispose ()                                            
            {                                                                   
            // Disposes with true and then removes the object from the finalization queue, so a
            // finalizer does not run this cleanup again.
            Dispose (true);                                                      
            GC.SuppressFinalize (this);                                               
            }   

        //------------------------------------------------------------------------+
        void FreeManagedResources ()
            {
            }

        //------------------------------------------------------------------------+
        void FreeNativeResources ()
            {
            }
        } // End DockableWindow
    } // End Bentley namespace
