using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.Mea;
using Plugin.SEM.Interfaces.Shared;
using Plugin.SEM.Model.Project;

namespace Plugin.SEM.Model.Project
{
    [DataContract(IsReference = true, Name = "SemMeaSettings"), Serializable]
    public class OfflineSemMeaSettings : SerializableBase, ISemMeaSettingsNoExtDep, INotifyPropertyChanged
    {
        /// <summary>
        /// Marks that no reference level is selected; ReferenceEnergyLevel returns null while the
        /// index holds this value.
        /// </summary>
        private const int NoEnergyIndex = -1;

        public OfflineSemMeaSettings()
        {
            Clear();
        }

        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            // Backward compatibility
            Clear();
            base.ApplyDefaultValues();
        }

        [DataMember]
        public IEnumerable<ISemMeaEnergyLevelNoExtDep> EnergyLevels { get; private set; }

        public int ReferenceEnergyIndex { get { return Get(); } set { Set(value); } }

        public ISemMeaEnergyLevelNoExtDep ReferenceEnergyLevel
        {
            // The index is not range-checked here, so it must stay below the level count once
            // levels are rebuilt.
            get { return EnergyLevels.Count() > 0 && ReferenceEnergyIndex != NoEnergyIndex ? EnergyLevels.ElementAt(ReferenceEnergyIndex) : null; }
        }


        /// <summary>
        /// The full landing energy, e.g. mainly the default landing energy of the beam
        /// </summary>
        public double StartingEnergy
        {
            get { return Get(); }
            set
            {
                if (Set(value))
                {
                    // A new starting energy invalidates the chosen reference level, so the
                    // selection is dropped before the levels are rebuilt.
                    ReferenceEnergyIndex = NoEnergyIndex;
                    ResetTilesEnergyLevels();
                }
            }
        }

        public int NumberOfEnergyLevels { get { return Get(); } set { if (Set(value)) { ResetTilesEnergyLevels(); } } }

       
        public double OpticalSpacing { get { return Get(); } set { if (Set(value)) { ResetTilesEnergyLevels(); } } }


        public IMaterial Material { get { return Get(); } set { if (Set(value)) {  ResetTilesEnergyLevels(); } } }

        public int ReferenceNumberOfFrames { get { return Get(); } set { Set(value); } }

        public string NumberOfFramesString
        {
            get { return TilesetSettings.TilesetHelpers.GenerateNumberOfFramesStringFromEnergyLevels(EnergyLevels); }
        }

        /// <summary>
        /// By default the optical depth is relative to free surface. In this MEA, the first slice can specify its depth relative to the free surface.
        /// </summary>
        private double FirstOpticalDepth { get { return 0; } }

        public bool UseNumberOfFrames { get { return Get(); } set { Set(value); } }


        public void Clear()
        {
            EnergyLevels = new List<ISemMeaEnergyLevelNoExtDep>();

            // Setting the count to zero rebuilds the levels as an empty list; this only happens if
            // the stored count was not already zero.
            NumberOfEnergyLevels = 0;  // It empties EnergyLevel Interface as well

            if(Material != null)
            {
                StartingEnergy = Material.GetLandingEnergy(Material.DefaultFirstSliceDepth); // Init by the material method. We want it to be something sensible;
                // The material thickness is multiplied by 1e-9, so a thickness of 50 gives a
                // spacing of 5e-8.
                OpticalSpacing = Material.DefaultSliceThickness * 1e-9;  // Init by the material method. We want it to be something sensible;
            }

            // Set last because the StartingEnergy setter above may already have reset it.
            ReferenceEnergyIndex = NoEnergyIndex;
            ReferenceNumberOfFrames = 1;
        }

        private void ResetTilesEnergyLevels()
        {
            // With a single level the only valid reference would be index 0, so the selection is
            // cleared before the rebuild; so is an index that the new level count leaves out.
            if (EnergyLevels.Count() == 1 || ReferenceEnergyIndex >= NumberOfEnergyLevels)
            {
                ReferenceEnergyIndex = NoEnergyIndex;
            }

            var result = new List<ISemMeaEnergyLevel>();
            for (int i = 0; i < NumberOfEnergyLevels; ++i)
            {
                // Depths grow evenly from FirstOpticalDepth; with spacing 5e-8 and three levels
                // they are 0, 5e-8 and 1e-7.
                double opticalDepth = FirstOpticalDepth + i * OpticalSpacing;
                double landingEnergy = 0;
                ISemMeaEnergyLevel newEnergyLevel = new SemMeaEnergyLevel(opticalDepth, landingEnergy, 1E-10);
                // Every rebuilt level takes ReferenceNumberOfFrames, so per-level frame counts are
                // lost on each rebuild.
                newEnergyLevel.NumberOfFrames = ReferenceNumberOfFrames;
                result.Add(newEnergyLevel);
            }
            EnergyLevels = result;
            
            // EnergyLevels has a private setter that sends no notification, so both dependent
            // properties are raised by hand.
            OnPropertyChanged("EnergyLevels");
            OnPropertyChanged("NumberOfFramesString");
            
        }

    }
}
