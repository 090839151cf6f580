using System.Drawing;
using System.Drawing.Imaging;

using Bentley.MstnPlatformNET.GUI;

using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Size = System.Drawing.Size;

namespace Bentley.MstnPlatformNET.WPF
    {
    /// <summary>
    /// Represents an image or cursor that is used by the MicroStation Gui Services
    /// </summary>
    //=======================================================================================
    //===============+===============+===============+===============+===============+======
    public class Icon : IconBase, IDisposable
        {
        /// <summary>
        /// Null when the icon was built from a zero bitmap handle. Both getters then return null.
        /// </summary>
        BitmapSource        m_pBitmap       = null;
        /// <summary>
        /// Guards the bitmap cleanup in FreeResources so it runs once. Each _CreateBitmap call
        /// resets it, which re-arms cleanup for the new bitmap.
        /// </summary>
        bool                m_disposed      = false;

        /// <summary>
        /// Destructs the unmanaged resources.
        /// </summary>
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        void ReleaseFromFinalizer ( )
            {
            // Finalizer path. Passing false leaves managed objects, including the bitmap, alone.
            FreeResources (false);
            }
        
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        void ReleaseFromDispose ( )
            {
            // Dispose path. Passing true lets FreeResources release the managed bitmap.
            FreeResources (true);
            }
            
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        protected override void FreeResources (bool disposing)
            {
            // A second call skips this block, but base.FreeResources below still runs. The base
            // must therefore accept repeated calls.
            if (!m_disposed)
                {
                // free managed resources

                if (disposing)
                    {
                    if (null != m_pBitmap)
                        {
                        IDisposable disposable = m_pBitmap as IDisposable;
                        if (null != disposable)
                            disposable.Dispose ();
                        }
                    }

                // Set on the finalizer path too. After a FreeResources(false), a later
                // FreeResources(true) no longer touches the bitmap.
                m_disposed = true;
                }

            // Outside the guard, so the base class gets every FreeResources call with the same
            // disposing flag.
            base.FreeResources (disposing);
            }
        
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        protected override void _CreateBitmapFromHandle (IntPtr hBitmap)
            {
            // A zero handle yields no bitmap rather than an exception.
            if (IntPtr.Zero != hBitmap)
                {
                // The pixels are copied into a new WPF bitmap. Nothing here releases hBitmap, so
                // whoever supplied it keeps ownership. Int32Rect.Empty takes the whole bitmap, and
                // the empty size options keep its native size.
                m_pBitmap = Imaging.CreateBitmapSourceFromHBitmap (hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions ( ));
                }
            else
                m_pBitmap = null;

            // A new bitmap has not been freed yet, so the dispose guard is re-armed.
            m_disposed = false;
            }
            
        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        protected override void _CreateBitmapFromFileName (string fileName)
            {
            // new Uri needs an absolute path or URI. A relative file name throws
            // UriFormatException here.
            m_pBitmap = new BitmapImage (new Uri (fileName));
            m_disposed = false;
            }
        
        /// <summary>
        /// Gets the BitmapSource of this Icon.
        /// </summary>
        //----------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------        
        public BitmapSource GetBitmapSource( )
            {
            // Returns the stored object, not a copy. It is null when the bitmap handle was zero.
            return m_pBitmap;
            }

        /// <summary>
        /// Gets the ImageSource of this Icon.
        /// </summary>
        //----------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------        
        public ImageSource GetImageSource()
            {
            // Returns the same object as GetBitmapSource, seen as an ImageSource.
            return m_pBitmap;
            }
        
#region Constructors
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon name in the specified res file.
        /// </summary>
        /// <param name="iconName"> Name of icon </param>
        /// <param name="resourceFileHandle"> MicroStationDGN resource file handle</param>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="bgColorIndex"> Background color index </param>
        /// <param name="size"> Size of Icon in pixels </param>
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String iconName, UInt32 resourceFileHandle, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size) 
            : base (iconName, resourceFileHandle, iconType, iconStyle, bgColorIndex, ref size)
            {
            } 
        
        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon name.
        /// </summary>
        /// <param name="iconName"> Name of icon </param>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="bgColorIndex"> Background color index </param>
        /// <param name="size"> Size of Icon in pixels </param>
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex, ref Size size) 
            : base (iconName, iconType, iconStyle, bgColorIndex, ref size)
            { 
            } 

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with a default size with the specified icon name.
        /// </summary>
        /// <param name="iconName"> Name of icon </param>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="bgColorIndex"> Background color index </param>
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String iconName, IconType iconType, IconStyle iconStyle, ColorIndex bgColorIndex) 
            : base (iconName, iconType, iconStyle, bgColorIndex)
            {
            } 

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with a default size with the specified icon name.
        /// </summary>
        /// <param name="iconName"> Name of icon </param>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String iconName, IconType iconType, IconStyle iconStyle) 
            : base (iconName, iconType, iconStyle)
            {
            } 

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon name.
        /// </summary>
        /// <param name="iconName"> Name of icon </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="bgColorIndex"> Background color index </param>
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String iconName, IconStyle iconStyle, ColorIndex bgColorIndex) 
            : base (iconName, iconStyle, bgColorIndex)
            { 
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with a default size with the specified icon name.
        /// </summary>
        /// <param name="iconName"> Name of icon </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String iconName, IconStyle iconStyle) 
            : base (iconName, iconStyle)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon identifier.
        /// </summary>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconId"> Pre-defined identifier of the icon </param>
        /// <param name="taskId"> Task identifier </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="fgColorIndex"> Foreground color index </param>
        /// <param name="bgColorIndex"> Background color index </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (IconType iconType, IconId iconId, string taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex) 
            : base (iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon identifier.
        /// </summary>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconId"> Pre-defined identifier of the icon </param>
        /// <param name="taskId"> Task identifier </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (IconType iconType, IconId iconId, String taskId, IconStyle iconStyle) 
            : base (iconType, iconId, taskId, iconStyle)
            { 
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified identifer.
        /// </summary>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconId"> integer identifier </param> 
        /// <param name="taskId"> Task identifier </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="fgColorIndex"> Foreground color index </param>
        /// <param name="bgColorIndex"> Background color index </param>
        /// <param name="size"> Size of Icon in pixels </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (IconType iconType, Int32 iconId, String taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex, ref Size size) 
            : base (iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex, ref size)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified identifer.
        /// </summary>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconId"> integer identifier </param> 
        /// <param name="taskId"> Task identifier </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="fgColorIndex"> Foreground color index </param>
        /// <param name="bgColorIndex"> Background color index </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (IconType iconType, Int32 iconId, String taskId, IconStyle iconStyle, ColorIndex fgColorIndex, ColorIndex bgColorIndex) 
            : base (iconType, iconId, taskId, iconStyle, fgColorIndex, bgColorIndex)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon identifier and the default color indices.
        /// </summary>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconId"> integer identifier </param>
        /// <param name="taskId"> Task identifier </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <param name="size"> Size of Icon in pixels </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (IconType iconType, Int32 iconId, String taskId, IconStyle iconStyle, ref Size size) 
            : base (iconType, iconId, taskId, iconStyle, ref size)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon identifier and the default color indices.
        /// </summary>
        /// <param name="iconType"> Icon type </param>
        /// <param name="iconId"> integer identifier </param>
        /// <param name="taskId"> Task identifier </param>
        /// <param name="iconStyle"> Icon style </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
         public Icon (IconType iconType, Int32 iconId, String taskId, IconStyle iconStyle) 
            : base (iconType, iconId, taskId, iconStyle)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified integer identifier.
        /// </summary>
        /// <param name="libraryName"> Library name </param>
        /// <param name="iconName"> Icon name </param>
        /// <param name="rscIntValue"> resource Identifier </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String libraryName, String iconName, Int32 rscIntValue) 
            : base (libraryName, iconName, rscIntValue)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified integer identifier.
        /// </summary>
        /// <param name="libraryName"> Library name </param>
        /// <param name="iconName"> Icon name </param>
        /// <param name="rscIntValue"> resource Identifier </param>
        /// <param name="size"> Size of Icon in pixels </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String libraryName, String iconName, Int32 rscIntValue, ref Size size) 
            : base (libraryName, iconName, rscIntValue, ref size)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon name.
        /// </summary>
        /// <param name="dgnLibName"> Library name </param>
        /// <param name="iconName"> Icon name </param>
        /// <param name="size"> Size of Icon in pixels </param>
        /// <param name="sourceType"> Icon Source type code </param>
        /// <param name="id"> Resource Identifier </param> 
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String dgnLibName, String iconName, ref Size size, IcoSourceType sourceType, Int16 id) 
            : base (dgnLibName, iconName, ref size, sourceType, id)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon with the specified icon name.
        /// </summary>
        /// <param name="dgnLibName"> Library name </param>
        /// <param name="iconName"> Icon name </param>
        /// <param name="size"> Size of Icon in pixels </param> 
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String dgnLibName, String iconName, ref Size size) 
            : base (dgnLibName, iconName, ref size)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon of the specified icon file name.
        /// </summary>
        /// <param name="iconFileName"> File path of icon </param>
        /// <param name="size"> Size of Icon in pixels </param>
        /// <returns>
        /// Icon object
        /// </returns>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String iconFileName,ref Size size)
            : base (iconFileName, ref size)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon of the specified icon file name.
        /// </summary>
        /// <param name="bmpFile"> File path of icon </param>
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String bmpFile)
            : base (bmpFile)
            {
            }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// Creates an Icon of the specified type with the specified icon name.
        /// </summary>
        /// <param name="sourceName"> Name of resource or resource file.  If the extension &apos;.dgn&apos; is specified, the name is assumed to be the filename of a dgn library, otherwise it is taken to be the base icon name</param>
        /// <param name="iconName"> Name of icon </param> 
        /// <param name="size"> Size of Icon in pixels </param>
        /// <param name="icoSource"> Icon source </param> 
        /// <returns>
        /// Icon object
        /// </returns>
        /// <exception cref="Bentley.Exceptions.ArgumentNullException">
        /// iconName is undefined.  ImageIndependent is not implemented yet. 
        /// </exception>
        //--------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        public Icon (String sourceName, String iconName, ref Size size, IcoSourceType icoSource) 
            : base (sourceName, iconName, ref size, icoSource)
            {
            }
#endregion

        //---------------------------------------------------------------------------------------
        //+---------------+---------------+---------------+---------------+---------------+------
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // Dispose order: the bitmap is released through FreeResources(true), then the base
            // disposes. The finally makes the base run even if releasing the bitmap throws.
            if (disposing)
                {
                try
                    {
                    ReleaseFromDispose ();
                    }
                finally
                    {
                    // Runs even when ReleaseFromDispose throws, so the base class always completes
                    // its managed dispose.
                    base.Dispose (true);
                    }
                }
            else
                {
                // Finalizer order mirrors the dispose path, but FreeResources(false) leaves the
                // managed bitmap alone.
                try
                    {
                    ReleaseFromFinalizer ();
                    }
                finally
                    {
                    // Runs even when ReleaseFromFinalizer throws, so the base always gets its
                    // Dispose(false).
                    base.Dispose (false);
                    }
                }
            }

        } // Icon
    } // Bentley.MstnPlatformNET
