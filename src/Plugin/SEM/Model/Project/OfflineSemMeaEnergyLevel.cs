/*
 * Holds one energy level's measurement settings: its frame count, its optics parameters and its
 * alignment results keyed by auto-function info. Properties are read and written through the base
 * class's Get and Set. Both construction and deserialization run Init so every property starts
 * with a value.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.Enums;
using Plugin.SEM.Interfaces.Shared;
using System.Collections.Generic;

namespace Plugin.SEM.Model.Project
{
    [DataContract(IsReference = true, Name = "SemMeaEnergyLevel"), Serializable]
    public class OfflineSemMeaEnergyLevel : SerializableBase, ISemMeaEnergyLevelNoExtDep, INotifyPropertyChanged
    {
        private OfflineSemMeaEnergyLevel()
        {
            Init();
        }

        private void Init()
        {
            NumberOfFrames = 1;
            SemMeaEnergyLevelOptics = new SemMeaEnergyLevelSettingParameters();
            // The dictionary starts empty, so readers get no null before any alignment result is
            // added.
            SemMeaAligningResults = new Dictionary<AutoFunctionInfo, AutofunctionResult>();
        }

        [OnDeserializing]
        internal void OnDeserializing(StreamingContext context)
        {
            // Data contract deserialization does not run constructors, so Init is called here to
            // set defaults before stored members are read. ApplyDefaultValues then runs after
            // Init.
            Init();
            ApplyDefaultValues();
        }

        public int NumberOfFrames { get { return Get(); } set { Set(value); } }

        public ISemMeaEnergyLevelSettingParameters SemMeaEnergyLevelOptics { get { return Get(); } set { Set(value); } }

        public Dictionary<AutoFunctionInfo, AutofunctionResult> SemMeaAligningResults { get { return Get(); } set { Set(value); } }

    }
}
