/*
 * Wraps measurement energy settings that either belong to this object or are borrowed from another
 * tileset, and keeps one use flag per energy level. An empty ReferencedTileLayerGuid selects the
 * local settings; any other GUID routes reads through the dictionary passed to
 * BindAvailableReferences, and most setters then do nothing. Separate flag arrays are kept for the
 * local and referenced cases. Each is rebuilt, all true, whenever its length no longer matches the
 * active level count. Used levels, their count, the reference index among them and the frames
 * string are all derived from those flags on each read.
 */
namespace Plugin.SEM.Model.Project
{
    using Plugin.SEM.Infrastructure.Shared;
    using Plugin.SEM.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;


    [Serializable]
    [DataContract(IsReference = true, Name = "SemMeaSettingsCheckable")]
    public class OfflineSemMeaSettingsCheckable : SerializableBase, ISemMeaSettingsCheckableNoExtDep
    {
        /// <summary>
        /// Builds local settings and sized flags, then Clear shrinks both flag arrays to zero
        /// length; they regrow on first access through GetCorrectUsedEnergiesArray.
        /// </summary>
        public OfflineSemMeaSettingsCheckable() : base()
        {
            InitializeCollections();
            Clear();
        }

        public IEnumerable<ISemMeaEnergyLevelNoExtDep> EnergyLevels
        {
            get
            {
                return MeaSettings.EnergyLevels;
            }
        }

        public IEnumerable<ISemMeaEnergyLevelNoExtDep> UsedEnergyLevels
        {
            get
            {
                // Zip pairs each level with its flag and stops at the shorter sequence; levels A,
                // B, C with flags true, false, true yield A and C.
                return MeaSettings.EnergyLevels.Zip(UsedEnergyPositions, (level, flag) => new {level, flag}).Where(x => x.flag).Select(x => x.level);
            }
        }

        public ISemMeaEnergyLevelNoExtDep ReferenceEnergyLevel
        {
            get
            {
                return MeaSettings.ReferenceEnergyLevel;
            }
        }

        public int ReferenceEnergyIndex
        {
            get
            {
                return MeaSettings.ReferenceEnergyIndex;
            }
            set
            {
                // Writes are ignored while another tile layer is referenced, so borrowed settings
                // are not changed from here; the same guard applies to the setters below.
                if (IsCustom)
                {
                    MeaSettings.ReferenceEnergyIndex = value;
                }
            }
        }

        public int UsedEnergiesReferenceEnergyIndex
        {
            get
            {
                // Position of the reference level within the used levels: with flags true, false,
                // true and reference C the result is 1, and it is -1 when the reference level's
                // flag is false.
                return UsedEnergyLevels.ToList().IndexOf(ReferenceEnergyLevel);
            }
        }

        public double StartingEnergy
        {
            get
            {
                return MeaSettings.StartingEnergy;
            }
            set
            {
                if (IsCustom)
                {
                    MeaSettings.StartingEnergy = value;
                }
            }
        }

        public int NumberOfEnergyLevels
        {
            get
            {
                return MeaSettings.NumberOfEnergyLevels;
            }
            set
            {
                if (IsCustom)
                {
                    MeaSettings.NumberOfEnergyLevels = value;
                }
            }
        }

        public int NumberOfUsedEnergyLevels
        {
            get
            {
                // Counts true flags; reading it may resize the flag array first.
                return UsedEnergyPositions.Count(x => x);
            }
        }

        public double OpticalSpacing
        {
            get
            {
                return MeaSettings.OpticalSpacing;
            }
            set
            {
                if (IsCustom)
                {
                    MeaSettings.OpticalSpacing = value;
                }
            }
        }

        public IMaterial Material
        {
            get
            {
                return MeaSettings.Material;
            }
            set
            {
                // Unlike the other setters, this one always writes the local settings, even when
                // MeaSettings reads from a referenced tileset.
                localMeaSettings.Material = value;
            }
        }

        private ISemMeaSettingsNoExtDep localMeaSettings
        {
            get
            {
                return this.Get(nameof(localMeaSettings));
            }
            set
            {
                this.Set(value);
            }
        }

        private ISemMeaSettingsNoExtDep MeaSettings
        {
            get
            {
                if (IsCustom)
                {
                    return localMeaSettings;
                }
                // Returns null when the GUID is absent from the bound dictionary, so non-custom
                // reads depend on BindAvailableReferences having supplied that tileset.
                return GetOtherMeaSettings(ReferencedTileLayerGuid);
            }
        }

        public string NumberOfFramesString
        {
            get
            {
                return TilesetSettings.TilesetHelpers.GenerateNumberOfFramesStringFromEnergyLevels(UsedEnergyLevels);
            }
        }

        public int ReferenceNumberOfFrames
        {
            get
            {
                return MeaSettings.ReferenceNumberOfFrames;
            }
            set
            {
                if (IsCustom)
                {
                    MeaSettings.ReferenceNumberOfFrames = value;
                }
            }
        }

        private bool[] LocalUsedEnergies
        {
            get
            {
                return this.Get(nameof(LocalUsedEnergies));
            }
            set
            {
                this.Set(value);
            }
        }

        private bool[] OtherUsedEnergies
        {
            get
            {
                return this.Get(nameof(OtherUsedEnergies));
            }
            set
            {
                this.Set(value);
            }
        }

        public ReadOnlyCollection<bool> UsedEnergyPositions
        {
            get
            {
                // Wraps the live array without copying, so a later SetMeaEnergyUseFlag shows
                // through an earlier wrapper unless a resize has replaced the array.
                return new ReadOnlyCollection<bool>(GetCorrectUsedEnergiesArray());
            }
        }

        public Guid ReferencedTileLayerGuid
        {
            get
            {
                return this.Get(nameof(ReferencedTileLayerGuid));
            }
            private set
            {
                // IsCustom is derived from this GUID, so its change notification is raised as
                // well, and only when Set returns true.
                if(this.Set(value))
                {
                    OnPropertyChanged(nameof(IsCustom));
                }
            }
        }

        public bool IsCustom
        {
            get
            {
                return ReferencedTileLayerGuid == Guid.Empty;
            }
        }

        public bool ApplyAlignments
        {
            get
            {
                return this.Get(nameof(ApplyAlignments));
            }
            set
            {
                this.Set(value);
            }
        }

        public bool UseNumberOfFrames
        {
            get
            {
                return this.Get(nameof(UseNumberOfFrames));
            }
            set
            {
                this.Set(value);
            }
        }

        private bool[] GetCorrectUsedEnergiesArray()
        {
            if(IsCustom)
            {
                EventuallyFixSizeOfLocalUsedEnergies();
                return LocalUsedEnergies;
            }
            EventuallyFixSizeOfOtherUsedEnergies();
            return OtherUsedEnergies;
        }

        private bool[] CreateAndInitializeArray(int numElements, bool value)
        {
            // A new bool array starts all false, so the loop fills every element; zero elements
            // gives an empty array.
            bool[] arr = new bool[numElements];
            for(int i = 0; i < arr.Length; i++)
            {
                arr[i] = value;
            }
            return arr;
        }

        private ISemMeaSettingsNoExtDep GetOtherMeaSettings(Guid guid)
        {
            if(existingTilesets.ContainsKey(guid))
            {
                return existingTilesets[guid].MeaSettings;
            }
            return null;
        }

        /// <summary>
        /// Stored by reference from BindAvailableReferences; the caller's dictionary is shared, not
        /// copied.
        /// </summary>
        private Dictionary<Guid, ISemAcquisitionParametersNoExtDep> existingTilesets;

        /// <summary>
        /// Runs before deserialized members are populated and sets up the state the constructor
        /// would, since data contract deserialization does not call the constructor.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            InitializeCollections();
            Clear();
            ApplyDefaultValues();
        }

        public void Clear()
        {
            localMeaSettings?.Clear();
            ReferencedTileLayerGuid = Guid.Empty;
            ApplyAlignments = true;
            // Zero-length arrays are placeholders; the size checks rebuild them at the active
            // level count, all true, on next access.
            LocalUsedEnergies = CreateAndInitializeArray(0, true);
            OtherUsedEnergies = CreateAndInitializeArray(0, true);
        }

        private void InitializeCollections()
        {
            localMeaSettings = new OfflineSemMeaSettings();
            ReferencedTileLayerGuid = Guid.Empty;
            LocalUsedEnergies = CreateAndInitializeArray(this.localMeaSettings.NumberOfEnergyLevels, true);
            OtherUsedEnergies = CreateAndInitializeArray(0, true);
        }

        internal void BindAvailableReferences(Dictionary<Guid, ISemAcquisitionParametersNoExtDep> existingTilesets)
        {
            this.existingTilesets = existingTilesets;
        }

        public void SetMeaEnergyUseFlag(int index, bool value)
        {
            // The index must lie within the active array, whose length equals the active level
            // count after the size check, or the assignment throws. The four notifications let
            // bound views refresh every derived flag view.
            GetCorrectUsedEnergiesArray()[index] = value;
            NotifyChangesOfUsedEnergies();
        }

        private void NotifyChangesOfUsedEnergies()
        {
            OnPropertyChanged(nameof(UsedEnergyPositions));
            OnPropertyChanged(nameof(UsedEnergyLevels));
            OnPropertyChanged(nameof(OtherUsedEnergies));
            OnPropertyChanged(nameof(LocalUsedEnergies));
        }

        private void EventuallyFixSizeOfLocalUsedEnergies()
        {
            // Checked before every use, so a changed level count replaces the flags: three levels
            // flagged true, false, true become true, true, true, true once the count becomes four,
            // and the earlier choices are lost.
            if(LocalUsedEnergies == null || localMeaSettings.NumberOfEnergyLevels != LocalUsedEnergies.Length)
            {
                LocalUsedEnergies = CreateAndInitializeArray(localMeaSettings.NumberOfEnergyLevels, true);
            }
        }

        private void EventuallyFixSizeOfOtherUsedEnergies()
        {
            var meaSettings = GetOtherMeaSettings(ReferencedTileLayerGuid);
            // Requires the referenced GUID to be present in the bound dictionary, since the level
            // count is read from that tileset's settings.
            if (meaSettings.NumberOfEnergyLevels != OtherUsedEnergies.Length)
            {
                OtherUsedEnergies = CreateAndInitializeArray(meaSettings.NumberOfEnergyLevels, true);
            }
        }
    }
}
