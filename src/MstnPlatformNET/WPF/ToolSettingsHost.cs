/*
 * Places a WPF control inside MicroStation's tool settings dialog. AttachToToolSettings wraps the
 * control in an ElementHost, gets the tool settings dialog from Module and sets the host's handle
 * as that native window's content, then calls AdjustWidthAndHeight. AdjustWidthAndHeight measures
 * the control at unconstrained size, resizes the host to match, and detaches and reattaches the
 * native content. MeasureOverride scales every desired size by the native DPI height factor, so
 * the size the host receives already includes that scaling. AdjustWidthAndHeight does nothing
 * until AttachToToolSettings has created the host.
 */
using Bentley.Internal.MicroStation;
using Bentley.MstnPlatformNET.Native.unmanaged;

using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using Bentley.UI;
using WinFI = System.Windows.Forms.Integration;
using Module = Module1;

namespace Bentley.MstnPlatformNET.WPF
    {
    public class ToolSettingsHost : HostedControl, IDisposable
        {
        /// <summary>
        /// Native dialog pointer stored by AttachToToolSettings and later used by
        /// AdjustWidthAndHeight.
        /// </summary>
        unsafe MSDialog* m_dialogP;
        WinFI.ElementHost m_elementHost;   // Helper
        unsafe ToolSettingsCallbacks* m_nwCallbacks;
        HostedControl.DialogHookProc m_hookProc;

        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public ToolSettingsHost ()
            {
            }

        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public System.Windows.Forms.Integration.ElementHost ElementHost
            {
            get { return m_elementHost; }
            }

        //---------------------------------------------------------------------------------------
        /// <summary>
        /// Hosts this control in MicroStation's tool settings dialog, sized to its content.
        /// </summary>
        //+---------------+---------------+---------------+---------------+---------------+------
        public unsafe void AttachToToolSettings ()
            {
            m_elementHost = new WinFI.ElementHost ();
            m_elementHost.Child = this;

            // The dialog is fetched on every attach, so each call rebinds to the current tool
            // settings dialog and a new ElementHost.
            m_dialogP = Module.mdlDialog_getToolSettings ();
            // The dialog pointer is cast to MSWindow* because the native window calls take a
            // window pointer, not a dialog pointer.
            Module.mdlNativeWindow_setContent ((MSWindow*) m_dialogP, m_elementHost.Handle);

            // Sizing runs only after the content is set, so the host is resized while it is
            // already inside the dialog.
            AdjustWidthAndHeight ();
            }

        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desiredSize = base.MeasureOverride(availableSize);
            // Width and height are both multiplied by the height factor. For example, a base size
            // of 200 by 100 with a factor of 1.5 becomes 300 by 150.
            double dpiScale = Module.mdlNativeWindow_getDPIHeightFactor();

            desiredSize.Width *= dpiScale;
            desiredSize.Height *= dpiScale;

            return desiredSize;
        }
        
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public unsafe void AdjustWidthAndHeight()
        {
            // Returns early before AttachToToolSettings has run, so calling this first is
            // harmless.
            if (null == m_elementHost)
                return;

            // Infinite space lets the control report its natural size, and Arrange then lays it
            // out at exactly that size.
            this.Measure (new Size (double.PositiveInfinity, double.PositiveInfinity));
            this.Arrange (new Rect (new Point (0.0, 0.0), this.DesiredSize));

            // The doubles are truncated by the int casts; for example, a DesiredSize width of
            // 150.7 becomes 150 pixels.
            m_elementHost.Size = new System.Drawing.Size((int)this.DesiredSize.Width, (int)this.DesiredSize.Height);

            // The native content is detached and reattached after the host is resized, so the
            // reattach works with the new host size.
            Module.mdlNativeWindow_detachContent ((MSWindow*) m_dialogP);
            Module.mdlNativeWindow_attachContent ((MSWindow*) m_dialogP, false);
            }
            
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
         void FreeManagedResources()
            {
            }
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        void FreeNativeResources ()
            {
            }

        /// <summary>
        /// Exactly one of the two free methods runs, chosen by disposing; the attribute lets
        /// corrupted-state exceptions be caught here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                FreeManagedResources ();
            else
                FreeNativeResources ();
            }
        
        public void Dispose ()                                            
            {                                                                   
            // Disposes with true and then suppresses finalization, so the cleanup does not run a
            // second time.
            Dispose (true);                                                      
            GC.SuppressFinalize (this);                                               
            }   

        } // ToolSettingsHost
    } // end Bentley namespace
