// Stand-in for Bentley.MstnPlatformNET.GUI, MicroStation's GUI services: a plain stand-in. MicroStation's icon
// resources can't be had, so an icon from a resource is a blank bitmap of the asked size; one from a file is the file.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Bentley.MstnPlatformNET.GUI
{
    public enum GuiDockPosition
    {
        NotDocked,
        Top,
        Bottom,
        Left,
        Right,
    }

    public enum IconType
    {
    }

    public enum IconStyle
    {
    }

    public enum ColorIndex
    {
    }

    public enum IconId
    {
    }

    public enum IcoSourceType
    {
    }

    public abstract class IconBase : IDisposable
    {
        private static readonly Size s_defaultSize = new Size(16, 16);

        private IconBase(Size size)
        {
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                IntPtr hBitmap = bitmap.GetHbitmap();
                try
                {
                    _CreateBitmapFromHandle(hBitmap);
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }
        }

        protected IconBase(string iconFileName, ref Size size)
        {
            _CreateBitmapFromFileName(iconFileName);
        }

        protected IconBase(string bmpFile)
        {
            _CreateBitmapFromFileName(bmpFile);
        }

        /// <summary>
        /// Every constructor that names an icon resource, library or DGN library ignores all its
        /// arguments except the size. It builds a blank bitmap of that size, or 16 by 16 pixels
        /// when no size is given, where MicroStation would load the named icon.
        /// </summary>
        protected IconBase(string iconName, uint resourceFileHandle, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size) : this(size) { }
        protected IconBase(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size) : this(size) { }
        protected IconBase(string iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex) : this(s_defaultSize) { }
        protected IconBase(string iconName, IconType iconType, IconStyle iconStyle) : this(s_defaultSize) { }
        protected IconBase(string iconName, IconStyle iconStyle, ColorIndex bgColorIndex) : this(s_defaultSize) { }
        protected IconBase(string iconName, IconStyle iconStyle) : this(s_defaultSize) { }
        protected IconBase(IconType iconType, IconId iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex) : this(s_defaultSize) { }
        protected IconBase(IconType iconType, IconId iconId, string taskId, IconStyle iconStyle) : this(s_defaultSize) { }
        protected IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex, ref Size size) : this(size) { }
        protected IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex) : this(s_defaultSize) { }
        protected IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle, ref Size size) : this(size) { }
        protected IconBase(IconType iconType, int iconId, string taskId, IconStyle iconStyle) : this(s_defaultSize) { }
        protected IconBase(string libraryName, string iconName, int rscIntValue) : this(s_defaultSize) { }
        protected IconBase(string libraryName, string iconName, int rscIntValue, ref Size size) : this(size) { }
        protected IconBase(string dgnLibName, string iconName, ref Size size, IcoSourceType sourceType, short id) : this(size) { }
        protected IconBase(string dgnLibName, string iconName, ref Size size) : this(size) { }
        protected IconBase(string sourceName, string iconName, ref Size size, IcoSourceType icoSource) : this(size) { }

        ~IconBase()
        {
            Dispose(false);
        }

        protected abstract void _CreateBitmapFromHandle(IntPtr hBitmap);

        protected abstract void _CreateBitmapFromFileName(string fileName);

        protected virtual void FreeResources(bool disposing)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }

    public static class IconUtilities
    {
        public static int GetDpiAdjustedImageHeight(int height)
        {
            return (int)(height * global::Module1.mdlNativeWindow_getDPIHeightFactor());
        }
    }

    // A widget drawn in a MicroStation view; MicroStation's view, which calls OnMouseOver and OnMouseExit, is not here.
    public abstract class RasterViewWidget : IDisposable
    {
        protected RasterViewWidget(int viewIndex)
        {
        }

        public abstract int OnMouseOver(PointF point);

        public abstract int OnMouseExit(PointF point);

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    // The overlay of a MicroStation view, which the host hands in.
    public interface IViewOverlay
    {
        int GetViewIndex();
        void ActivateWidget(RasterViewWidget widget);
        void DeactivateWidget(RasterViewWidget widget);
    }
}
