/*
 * Gives hosted WPF controls a common base in which every window operation is a virtual that does
 * nothing, and whose four events fire only through protected On methods. A derived class that
 * wraps a real host window overrides the operations it supports and calls the On methods as that
 * window changes state. Overrides of an On method must call the base, or that event stops reaching
 * subscribers.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Bentley.MstnPlatformNET.WPF
    {
    //=======================================================================================
    /// <summary>
    /// The base of the WPF controls that MicroStation hosts: DockableWindow and ToolSettingsHost.
    /// </summary>
    /// <remarks>
    /// The host window is the derived class's: it overrides the window operations and reports the window's
    /// activation and closing through OnActivated, OnDeactivated, OnClosing and OnClosed.
    /// </remarks>
    //===============+===============+===============+===============+===============+======
    public class HostedControl : UserControl
        {
        /// <summary>
        /// The hook that MicroStation calls with the messages of a native dialog.
        /// </summary>
        public delegate void DialogHookProc (IntPtr dialogMessage);

        /// <summary>
        /// None of these events is raised anywhere else in this class, only from its matching On
        /// method below.
        /// </summary>
        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event CancelEventHandler Closing;
        public event EventHandler Closed;

        //+---------------+---------------+---------------+---------------+---------------+------
        public virtual void Detach ()
            {
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public virtual bool Activate ()
            {
            // Returns false unless overridden, so with no host window the call reports that
            // nothing was activated.
            return false;
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public virtual void Close ()
            {
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public virtual void Hide ()
            {
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        public virtual void Show ()
            {
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual bool AutoOpen
            {
            // The getter always reads false and the setter discards its value, so AutoOpen only
            // holds state in a derived class that overrides both.
            get { return false; }
            set { }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual string AutoOpenKeyin
            {
            // Write-only, and the value is dropped here; only an override can keep or act on it.
            set { }
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnActivated (EventArgs e)
            {
            // The null-conditional call skips raising when there are no handlers.
            Activated?.Invoke (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnDeactivated (EventArgs e)
            {
            Deactivated?.Invoke (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnClosing (CancelEventArgs e)
            {
            // Every Closing handler gets the same args, so a later handler sees a Cancel set by an
            // earlier one; reading Cancel afterwards is the caller's task.
            Closing?.Invoke (this, e);
            }

        //+---------------+---------------+---------------+---------------+---------------+------
        protected virtual void OnClosed (EventArgs e)
            {
            Closed?.Invoke (this, e);
            }
        }
    }
