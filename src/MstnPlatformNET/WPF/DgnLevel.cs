using Bentley.UI.Mvvm;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;
using DgnModelRef = Bentley.DgnPlatformNET.DgnModelRef;

namespace Bentley.MstnPlatformNET.WPF
{
    /// <summary>
    /// Represents a level for a DgnFile from a DgnModelRef. LevelObject could be viewed as a view model of DgnLevel.
    /// </summary>
    public partial class DgnLevel : ObservableObject
    {
        private string m_DisplayName;
        private uint m_levelId;
        private bool m_passesFilter;
        private Color m_levelColor;

        private DgnModelRef m_ModelRef = null;
        private unsafe Bentley.DgnPlatform.DgnModelRef* m_nativeModel = null;

        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }

            set
            {
                if (m_DisplayName != value)
                {
                    m_DisplayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        public uint LevelId
        {
            get
            {
                return m_levelId;
            }
        }

        // This is set to a nullable for performance since the native call
        // (to get a level's display state) is expensive
        // Also used to determine whether you need to update a model

        private LevelDisplayState? m_DisplayState = null;

        /// <summary>
        /// The native read is made only on first access. After that, the cached value is returned
        /// until it is set or synced again.
        /// </summary>
        public unsafe LevelDisplayState DisplayState
        {
            get
            {
                // If nothing is cached, a sync runs first. Off is the result only if the sync
                // still leaves no cached value.
                if (!m_DisplayState.HasValue)
                {
                    SyncLevelDisplayState();
                }

                if (m_DisplayState.HasValue)
                    return m_DisplayState.Value;
                else
                    return LevelDisplayState.Off;
            }
            set
            {
                // When no value is cached yet, update stays true, so the first assignment always
                // raises notifications, even if it matches native.
                bool update = true;

                if (m_DisplayState.HasValue)
                {
                    if (m_DisplayState.Value != value)
                        update = true;
                    else
                        update = false;
                }

                // If the modified display state is VariesByView, that means we're on; otherwise we
                // are going to set the ON or OFF value in native code, when there is a model.

                if (LevelDisplayState.VariesByView != value && null != ModelRef)
                {
                    // Don't set if the current setting is consistent with the value.

                    if ((LevelDisplayState)global::Module1.mdlLevelList_getDisplayStateByDisplayMode(ModelRefP, m_levelId, (global::LevelDisplayDialogMode)4) != value)
                    {
                        // Toggling is the only write used here, so it runs only when native
                        // differs from the requested value. This native check runs even when the
                        // cached value is unchanged.
                        global::Module1.mdlLevelList_toggleDisplayed(ModelRefP, m_levelId);
                    }
                }
                
                if (update)
                {
                    m_DisplayState = value;
                    
                    // IsOn is derived from DisplayState, so both notifications are raised
                    // together.
                    RaisePropertyChanged("DisplayState");
                    RaisePropertyChanged("IsOn");
                }
            }
        }

        /// <summary>
        /// Writes through the DisplayState setter. The setter then compares native with the value
        /// it was just given, so it never toggles, but it still refreshes the cache and raises
        /// notifications.
        /// </summary>
        public unsafe void SyncLevelDisplayState()
        {
            // ModelRef falls back to the session's active model ref, so this branch runs only when
            // that is also null.
            if (null == ModelRef)
            {
                DisplayState = LevelDisplayState.Off;
            }
            else
            {
                // Get the display state from the native level layer. Note that the LevelDisplayState used in MVVM library is identical with
                // that in DgnPlatform. Therefore, you could perform a direct cast operation here.
                DisplayState = (LevelDisplayState)global::Module1.mdlLevelList_getDisplayStateByDisplayMode(ModelRefP, m_levelId, (global::LevelDisplayDialogMode)4);
            }
        }


        // This is set to a nullable for performance since the native call
        // (to get a level's Lock state) is expensive
        // Also used to determine whether you need to update a model
        private bool? m_IsLocked = null;

        /// <summary>
        /// Same pattern as SyncLevelDisplayState. The IsLocked setter finds native already matching
        /// and does not toggle.
        /// </summary>
        public unsafe void SyncIsLockedState()
        {
            if (null == ModelRef)
            {
                    IsLocked = false;
            }
            else
            {
                IsLocked = global::Module1.mdlLevel_isElementLocked(ModelRefP, m_levelId);
            }
        }

        public unsafe void SyncUsageSetting()
        {
            if (null == ModelRef)
            {
                IsUsed = false;
            }
            else
            {
                IsUsed = global::Module1.mdlLevel_isUsed(ModelRefP, m_levelId);
            }
        }


        /// <summary>
        /// Refreshes all three cached states from native code, for example after the level was
        /// changed outside this object.
        /// </summary>
        public void SyncLevelDisplaySetting()
        {
            SyncLevelDisplayState();
            SyncIsLockedState();
            SyncUsageSetting();
        }


        /// <summary>
        /// Property returning the bool ON from the LevelDisplayState. 
        /// - When the state is Off, this will read as False in the XAML
        /// - When the state is On, this will read as True in the XAML and a CheckBox will show as checked
        /// - When the state is VariesByView, this will read as NULL in the XAML and a CheckBox will show with the square in the checkbox
        /// This allows you to have the CheckBox reflect three states
        /// </summary>

        public bool? IsOn

        {
            get
            {
                if (DisplayState == LevelDisplayState.VariesByView)
                    return null;

                return LevelDisplayState.Off != DisplayState;
            }
            set
            {
                // A null write, the indeterminate CheckBox state, is ignored. From VariesByView
                // any non-null value goes to On, so a level that varies by view and is set to
                // false becomes On.
                if (value.HasValue)
                {
                    if (DisplayState == LevelDisplayState.VariesByView)
                        DisplayState = LevelDisplayState.On;
                    else
                        DisplayState = value.Value ? LevelDisplayState.On : LevelDisplayState.Off;
                }
            }
        }

        /// <summary>
        /// Lazily synced like DisplayState, and false when there is no model.
        /// </summary>
        public unsafe bool IsLocked
        {
            get
            {
                if (!m_IsLocked.HasValue)
                {
                    SyncIsLockedState();
                }

                if (m_IsLocked.HasValue)
                    return m_IsLocked.Value;

                return false;
            }
            set
            {
                bool update = true;

                if (m_IsLocked.HasValue)
                {
                    if (m_IsLocked.Value != value)
                        update = true;
                    else
                        update = false;
                }

                // Don't set if the current setting is consistent with the value.
                if (null != ModelRef && global::Module1.mdlLevel_isElementLocked(ModelRefP, m_levelId) != value)
                {
                    // Toggle only on a mismatch, because toggling a matching state would invert
                    // it.
                    global::Module1.mdlLevelList_toggleLocked(ModelRefP, m_levelId);
                }
                
                if (update)
                {
                    this.m_IsLocked = value;
                    
                    RaisePropertyChanged("IsLocked");
                }
            }
        }

        // This is set to a nullable for performance since the native call
        // (to get a level's usage state) is expensive
        // Also used to determine whether you need to update a model
        private bool? m_IsUsed = null;

        /// <summary>
        /// The first read syncs. SyncUsageSetting always assigns IsUsed, so Value is set when read.
        /// </summary>
        public bool IsUsed
        {
            get
            {
                if (!m_IsUsed.HasValue)
                {
                    SyncUsageSetting();
                }

                return m_IsUsed.Value;
            }

            set
            {
                // An empty cache counts as a change, so the first assignment always raises IsUsed.
                if (!m_IsUsed.HasValue || m_IsUsed.Value != value)
                {
                    m_IsUsed = value;
                    RaisePropertyChanged("IsUsed");
                }
            }
        }


        public bool PassesFilter
        {
            get
            {
                return m_passesFilter;
            }
            
        }

        public Color LevelColor
        {
            get
            {
                return m_levelColor;
            }
        }

        /// <summary>
        /// The getter adopts the session's active model ref when none was assigned and keeps it.
        /// The setter calls GetNative on the value, so it must not be null, and it refreshes the
        /// cached native pointer.
        /// </summary>
        public unsafe DgnModelRef ModelRef
        {
            get
            {
                if (null == m_ModelRef)
                {
                    m_ModelRef = Session.Instance.GetActiveDgnModelRef();
                }

                return m_ModelRef;
            }
            set
            {
                m_ModelRef = value;
                IntPtr nativeModel = value.GetNative();
                m_nativeModel = (Bentley.DgnPlatform.DgnModelRef*)nativeModel.ToPointer();
            }
        }

        private unsafe Bentley.DgnPlatform.DgnModelRef* ModelRefP
        {
            get
            {
                // Resolved once from ModelRef and reused. Only the ModelRef setter replaces it.
                if (null == m_nativeModel)
                {
                    m_nativeModel = (Bentley.DgnPlatform.DgnModelRef*)ModelRef.GetNative().ToPointer();
                }

                return m_nativeModel;
            }
        }

        /// <summary>
        /// Equality is by display name only, so same-named levels from different models or ids are
        /// equal. AddDgnLevels relies on this to find duplicates across attachments.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            
            if (obj == this)
                return true;

            DgnLevel level = obj as DgnLevel;
            if (null == level)
                return false;

            return m_DisplayName.Equals(level.m_DisplayName);
        }

        public override int GetHashCode()
        {
            // Hashes the same name that Equals compares, so equal levels hash alike.
            return (null == m_DisplayName) ? 0 : m_DisplayName.GetHashCode();
        }
        
        /// <summary>
        /// ModelRef is not set here. Until it is assigned, native queries go to the active model
        /// ref.
        /// </summary>
        public DgnLevel(string displayName, uint levelId, bool passesFilter, Color levelColor)
        {
            m_DisplayName = displayName;
            m_levelId = levelId;
            m_levelColor = levelColor;
            m_passesFilter = passesFilter;
        }
    }

    public partial class LevelNameComparer : IComparer<DgnLevel>
    {
        public LevelNameComparer()
        {
        }

        public int Compare(DgnLevel x, DgnLevel y)
        {
            // Culture-sensitive ordering, so the sort order follows the current UI culture.
            return string.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCulture);
        }
    }

    public class LevelFilter : ObservableObject
    {
        private string m_DisplayName;
        private uint m_FilterId;

        public LevelFilter(string displayName, uint filterId)
        {
            m_DisplayName = displayName;
            m_FilterId = filterId;
        }

        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }

            set
            {
                if (m_DisplayName != value)
                {
                    m_DisplayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }
    }

    public partial class DgnLevelsViewModelHelper
    {
        /// <summary>
        /// The active model's levels come first, then each attachment's in index order. Later
        /// same-named levels only replace unused ones.
        /// </summary>
        public static unsafe List<DgnLevel> GetDgnLevelsCollection(DgnModelRef activeModelRef, bool useFilter, bool includeAttachedModels)
        {
            List<DgnLevel> levelsCollection = new List<DgnLevel>();
            AddDgnLevels(levelsCollection, activeModelRef, useFilter);

            if (includeAttachedModels)
            {
                Bentley.DgnPlatform.DgnModelRef* nativeModel = (Bentley.DgnPlatform.DgnModelRef*)activeModelRef.GetNative().ToPointer();
                int attachmentCount = global::Module1.mdlRefFile_getAttachmentCount(nativeModel);

                for (int iAttachment = 0; iAttachment < attachmentCount; ++iAttachment)
                {
                    IntPtr attachment = new IntPtr(global::Module1.mdlRefFile_getAttachment(nativeModel, iAttachment));
                    AddDgnLevels(levelsCollection, new DgnModelRef(attachment), useFilter);
                }
            }

            return levelsCollection;
        }

        // Adds a DgnLevel for each level of the model; a level whose name is already in the collection only replaces an unused one.
        private static unsafe void AddDgnLevels(List<DgnLevel> levelsCollection, DgnModelRef modelRef, bool useFilter)
        {
            Bentley.DgnPlatform.DgnModelRef* nativeModel = (Bentley.DgnPlatform.DgnModelRef*)modelRef.GetNative().ToPointer();
            int levelCount = global::Module1.mdlLevelList_getCount(nativeModel);

            for (int iLev = 0; iLev < levelCount; ++iLev)
            {
                uint levelId = global::Module1.mdlLevelList_getLevelId(nativeModel, iLev);
                // The colour is packed as 0xRRGGBB in the low 24 bits. For example, 0x00FF8000
                // gives R=255, G=128, B=0, and the byte casts drop the higher bits.
                uint rgb = global::Module1.mdlLevel_getColor(nativeModel, levelId);
                // Without useFilter every level passes and the native filter is not consulted.
                bool passesFilter = !useFilter || global::Module1.mdlLevelFilter_passesActiveFilter(nativeModel, levelId);

                DgnLevel level = new DgnLevel(global::Module1.mdlLevel_getName(nativeModel, levelId), levelId, passesFilter,
                                              Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb));
                // Must be set before the duplicate check, because ReplaceDuplicateUnusedDgnLevel
                // reads IsUsed, which queries this model.
                level.ModelRef = modelRef;

                // Contains is a linear search by name, so building the list is quadratic in the
                // level count.
                if (levelsCollection.Contains(level))
                    ReplaceDuplicateUnusedDgnLevel(levelsCollection, level);
                else
                    levelsCollection.Add(level);
            }
        }

        public static List<DgnLevel> GetDgnLevelsCollection(DgnModelRef activeModelRef, bool useFilter)
        {
            return GetDgnLevelsCollection(activeModelRef, useFilter, false);
        }

        public static List<DgnLevel> GetDgnLevelsCollection(DgnModelRef activeModelRef)
        {
            return GetDgnLevelsCollection(activeModelRef, true, false);
        }

        /// <summary>
        /// Replaces the first same-named entry only when it is unused and dupLevel is used, and
        /// returns true only then. Reading IsUsed may trigger native queries for either level.
        /// </summary>
        public static bool ReplaceDuplicateUnusedDgnLevel(List<DgnLevel> levelsCollection, DgnLevel dupLevel)
        {
            int iLev = levelsCollection.IndexOf(dupLevel);
            if ((iLev >= 0) && (!levelsCollection[iLev].IsUsed))
            {
                if (dupLevel.IsUsed)
                {
                    levelsCollection[iLev] = dupLevel;
                    return true;
                }
                else
                    return false;
            }
            return false;
        }

        public static void RemoveNonFilterLevels(ObservableCollection<DgnLevel> levelsCollection)
        {
            // Runs backwards so RemoveAt does not shift entries not yet visited.
            for (int iLev = levelsCollection.Count - 1; iLev >= 0; --iLev)
            {
                if (!levelsCollection[iLev].PassesFilter)
                {
                    levelsCollection.RemoveAt(iLev);
                }
            }
        }
    }

    /// <summary>
    /// This is a recursive structure to hold Level Filters for MVVM.
    /// </summary>
    public class DgnLevelFilter : ObservableObject
    {
        private UInt32 m_filterId;
        private bool m_isAllLevelFilter;  
        private string m_displayName;
        private string m_fullName;
        private ImageSource m_filterIcon;
        private List<DgnLevelFilter> m_childLevelFilters;

        public DgnLevelFilter(string displayName, UInt32 filterId, List<DgnLevelFilter> childFilters)
        {
            m_displayName = displayName;
            m_filterId = filterId;
            m_childLevelFilters = childFilters;
            // Defaults to false, so callers must mark the all-levels filter explicitly.
            m_isAllLevelFilter = false;
        }

        public string DisplayName
        {
            get
            {
                return m_displayName;
            }

            set
            {
                if (m_displayName != value)
                {
                    m_displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        public UInt32 FilterId
        {
            get
            {
                return m_filterId;
            }

            set 
            {
                if (m_filterId != value)
                {
                    m_filterId = value;
                    RaisePropertyChanged("FilterId");
                }
            }
        }

        public List<DgnLevelFilter> ChildFilters
        {
            get
            {
                return m_childLevelFilters;
            }

            set
            {
                // Compared by reference, so changing the list's contents raises no notification.
                if (m_childLevelFilters != value)
                {
                    m_childLevelFilters = value;
                    RaisePropertyChanged("ChildFilters");
                }
            }
        }

        public ImageSource FilterIcon
        {
            get
            {
                return m_filterIcon;
            }

            set
            {
                if (m_filterIcon != value)
                {
                    m_filterIcon = value;
                    RaisePropertyChanged("FilterIcon");
                }
            }
        }

        public string FullName
        {
            get
            {
                return m_fullName;
            }

            set
            {
                if (m_fullName != value)
                {
                    m_fullName = value;
                    RaisePropertyChanged("FullName");
                }
            }
        }

        public bool IsAllLevelFilter
        {
            get 
            {
                return m_isAllLevelFilter;
            }

            set
            {
                if (m_isAllLevelFilter != value)
                {
                    m_isAllLevelFilter = value;
                    RaisePropertyChanged("IsAllLevelFilter");
                }
            }
        }
    }

    /// <summary>
    /// The main function from filter viewmodel helper to get the list of DgnLevelFilters. 
    /// </summary>
    public class DgnFiltersViewModelHelper
    {
    }
}
