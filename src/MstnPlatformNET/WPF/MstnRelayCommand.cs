using System;
using System.Linq;
using Bentley.MstnPlatformNET.Commands;
using Bentley.UI.Mvvm;
using System.Windows.Media;
using System.Windows;
using Bentley.MstnPlatformNET.GUI;

namespace Bentley.MstnPlatformNET.WPF
{
    /// <summary>
    /// This class provides sub-class of the RelayCommand compatible with the MicroStation command model.  It provides simple
    /// properties like Description and Label which are data-bindable.  It also provides access to the MicroStation command's icon
    /// and other properties
    ///
    /// Derived classes implement the Execute and CanExecute properties of RelayCommand to match the Execute and CanExecute properties
    ///  of the underlying MicroStation command.  Generally, these live in the derived class that is created during parsing of the
    ///  xml menu spec.
    /// </summary>
    public class MstnRelayCommand : RelayCommand<object>
    {
        /// <summary>
        /// this is the underlying MicroStation command object that contains descriptions, keywords, etc.
        /// </summary>
        protected IMstnCommand m_mstnCommand;

        // Cached icons for different resolutions.
        private ImageSource m_smallImage;
        private ImageSource m_mediumImage;
        private ImageSource m_largeImage;
        private bool m_noImageSpecified;

        /// <summary>
        /// This constructor takes a MicroStation command object and uses it to initialize this object.
        /// </summary>
        /// <param name="mstnCommand">the MicroStation command object from which to initialize this object</param>
        public MstnRelayCommand(IMstnCommand mstnCommand)
        {
            m_mstnCommand = mstnCommand;

            // Note that we have to do this to initialize the base object.  It is annoying that we cannot read the commands off the
            // boases themselves, but we can't call virtual functions in the constructor and it isn't clear that virtual functions in
            // the base class would work anyhow.
            this.SetExecute(_Execute);
            this.SetCanExecute(_CanExecute);
        }

        private void _Execute(object arg)
        {
            if (null != m_mstnCommand)
            {
                // The argument is passed as a string, so any non-string argument arrives as null.
                m_mstnCommand.Execute(arg as string);
            }
        }

        private bool _CanExecute(object arg)
        {
            // A missing command makes this false instead of throwing.
            return this.m_mstnCommand?.CanExecute==true ;
        }

        /// <summary>
        /// This class creates an ImageSource from an icon specification.  IIt caches bothe the Icon and the ImageSource because Icon
        /// probably needs to stay for life of the process and ImageSource can die and be recreated at will.
        /// </summary>
        /// <param name="mstnCommand">the MicroStation command object from which to extract the icon specification</param>
        /// <param name="iconSize">the size of the icon and image</param>
        /// <returns>the new ImageSource</returns>
        public static ImageSource GetSizedImageSourceFromMstnCommand(IMstnCommand mstnCommand, System.Drawing.Size iconSize)
        {
            ImageSource retImage = null;

            if (null != mstnCommand)
            {
                Icon icon;

                // IconName takes precedence. Only a null, empty or whitespace name falls back to
                // IconSpec.
                if (!string.IsNullOrWhiteSpace(mstnCommand.IconName))
                {
                    icon = new Icon(mstnCommand.IconName, (IconType)0x5749636E, default(IconStyle), unchecked((ColorIndex)(-1)), ref iconSize);

                    if (null == icon)
                        return null;

                    retImage = icon.GetImageSource();
                    // Only the ImageSource is kept, and the Icon is disposed right after
                    // conversion.
                    icon.Dispose();
                }
                else if (null != mstnCommand.IconSpec)
                {
                    RscIconSpec iconSpec = mstnCommand.IconSpec;

                    icon = new Icon(iconSpec.Type, iconSpec.IconId, iconSpec.TaskId, default(IconStyle), ref iconSize);

                    if (null == icon)
                        return null;

                    retImage = icon.GetImageSource();
                    icon.Dispose();
                }
            }

            return retImage;
        }

        #region Bindable Properties

        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual bool IsEnabled => m_mstnCommand.CanExecute;

        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual bool CanDisplay => m_mstnCommand.CanDisplay;


        public virtual Visibility Visibility
        {
            get
            {
                // Collapsed rather than Hidden, so undisplayable commands take no layout space.
                return CanDisplay ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual ImageSource SmallImage
        {
            // The images are built on first read and cached. A failure at any size sets
            // m_noImageSpecified, which stops all three sizes from being attempted again.
            get
            {
                // Cache small images.
                if (null == m_smallImage && false == m_noImageSpecified)
                {
                    // Base heights of 16, 24 and 32 are DPI-adjusted, and the image is square.
                    int imageSize = IconUtilities.GetDpiAdjustedImageHeight(16);
                    System.Drawing.Size size = new System.Drawing.Size(imageSize, imageSize);

                    m_smallImage = GetSizedImageSource(size);
                }

                return m_smallImage;
            }
        }

        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual ImageSource MediumImage
        {
            get
            {
                // Cache medium images.
                if (null == m_mediumImage && false == m_noImageSpecified)
                {
                    int imageSize = IconUtilities.GetDpiAdjustedImageHeight(24);
                    System.Drawing.Size size = new System.Drawing.Size(imageSize, imageSize);

                    m_mediumImage = GetSizedImageSource(size);
                }

                return m_mediumImage;
            }
        }

        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual ImageSource LargeImage
        {
            get
            {
                // Cache large images.
                if (null == m_largeImage && false == m_noImageSpecified)
                {
                    int imageSize = IconUtilities.GetDpiAdjustedImageHeight(32);
                    System.Drawing.Size size = new System.Drawing.Size(imageSize, imageSize);

                    m_largeImage = GetSizedImageSource(size);
                }

                return m_largeImage;
            }
        }

        private ImageSource GetSizedImageSource(System.Drawing.Size size)
        {
            var imageSource = GetSizedImageSourceFromMstnCommand(m_mstnCommand, size);

            // Record whether or not an image was specified in XML for efficiency.
            if (null == imageSource)
            {
                // This flag is never reset, so a command without an image stays without one for
                // the life of this object.
                m_noImageSpecified = true;
            }

            return imageSource;
        }

        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual string Label => m_mstnCommand.Label;

        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual string Description => m_mstnCommand.Description;
       
        /// <summary>
        /// reflects properties of the underlying MicroStation command for data binding
        /// </summary>
        public virtual string AcceleratorString => m_mstnCommand.AcceleratorString;

        /// <summary>
        /// The full underlying command.  Allows properties to be read in data-bound situations.
        /// </summary>
        public virtual IMstnCommand Command => m_mstnCommand;

        #endregion
    }
}
