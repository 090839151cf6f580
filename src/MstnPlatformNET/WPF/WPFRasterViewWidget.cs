/*
 * Links a WPF element to a raster view overlay so that hovering over the element activates the
 * widget. The base class is built with the overlay's view index. Mouse-over and mouse-exit
 * notifications through the overridden methods, and WPF MouseEnter and MouseLeave on the element,
 * both call the overlay's ActivateWidget and DeactivateWidget with this widget. Either path can
 * therefore switch the widget's state.
 */
using Bentley.Internal.MicroStation;

using Bentley.MstnPlatformNET.GUI;
using System;
using System.Windows;
using WinF=System.Windows.Forms;

using System.Windows.Input;
using Drawing = System.Drawing;
using Media = System.Windows.Media;
using WinFI = System.Windows.Forms.Integration;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.MstnPlatformNET.WPF
    {
    public class WPFRasterViewWidget : Bentley.MstnPlatformNET.GUI.RasterViewWidget
        {
        FrameworkElement m_element;
        IViewOverlay m_overlay;
        System.Windows.Window m_window;                

        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public WPFRasterViewWidget (FrameworkElement element, IViewOverlay overlay, Window window) : base (overlay.GetViewIndex())
            {
            m_element = element;
            m_overlay = overlay;            
            m_window = window;
            
            // The element's mouse events feed the same activate and deactivate calls as
            // OnMouseOver and OnMouseExit.
            m_element.MouseEnter += new MouseEventHandler (MouseEnterHandler);
            m_element.MouseLeave += new MouseEventHandler (MouseLeaveHandler);
            }
            
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public override int OnMouseOver (Drawing.PointF point)
            {
            // The point is ignored; any mouse-over activates the widget and returns 0.
            m_overlay.ActivateWidget(this);
            return 0;
            }
            
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public override int OnMouseExit (Drawing.PointF point)
            {
            // The exit point is likewise ignored, and the widget is deactivated and 0 returned.
            m_overlay.DeactivateWidget(this);
            return 0;
            }
        
        /// <summary>
        /// Releases the resources held by this instance and then lets the base class release its own.
        /// </summary>
        /// <param name="disposing">true when called through <see cref="IDisposable.Dispose"/>; false when called by the finalizer.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // The finally block makes sure the base class is disposed even if freeing native
            // resources throws.
            try { FreeNativeResources (); }
            finally { base.Dispose (disposing); }
            }
        
        void FreeNativeResources ()
            {
            }
            
        private void MouseEnterHandler(object sender, MouseEventArgs e)
            {
                m_overlay.ActivateWidget(this);
                // Marking the event handled happens after the overlay has been told, in both this
                // handler and MouseLeaveHandler.
                e.Handled = true;
            }

        private void MouseLeaveHandler(object sender, MouseEventArgs e)
            {
                m_overlay.DeactivateWidget(this);
                e.Handled = true;
            }
        }  // Class
    } // Namespace
