/*
 * Holds one SEM acquisition job's settings, including nested reduced-area, processing, VS
 * acquisition, measurement, version and focus objects. The constructor and the deserialization
 * hook both build the nested objects first and then call Clear, which resets the scalar values and
 * passes the reset on to the nested objects. Dwell time is kept as a raw holder and is parsed only
 * when read through the interface. The interface-facing DwellTime is read-only.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.Enums;

namespace Plugin.SEM.Model.Project
{
    [DataContract(Name = "SemAcquisitionParameters", IsReference = true)]
    [Serializable]
    public class OfflineSemAcquisitionParameters : SerializableBase, ISemAcquisitionParametersNoExtDep
    {
        /// <summary>
        /// Captures the digits after Value=" with an optional decimal part, so Value="2.5" yields
        /// "2.5"; a sign or exponent is not captured.
        /// </summary>
        private static readonly Regex dwellRegex = new Regex("Value=\"(?<val>\\d+\\.?\\d*)");

        public OfflineSemAcquisitionParameters()
        {
            CurrentJobType = JobType.Regular;
            // Runs before Clear so that Clear finds nested objects to reset.
            InitializeCollections();
            // Clear does not touch CurrentJobType, so the Regular value set above survives.
            Clear();
        }

        /// <summary>
        /// Integration time.
        /// </summary>
        public uint LineIntegration
        {
            get => Get();
            set => Set(value);
        }

        public uint ScanInterlacing
        { 
            get => Get();
            set => Set(value); 
        }

        public JobType CurrentJobType
        {
            get=> Get();
            set => Set(value);
        }

        public AcquisitionType AcquisitionType
        {
            get => Get();
            set => Set(value);
        }

        public IReducedAreaParameters ReducedAreaParameters
        {
            get=> Get();
            set => Set(value);
        }

        public ISemMeaSettingsCheckableNoExtDep MeaSettings
        {
            get=> Get();
            set => Set(value);
        }

        public IVsAcquisitionParametersNoExtDep VsAcquisitionParameters
        {
            get=> Get();
            private set => Set(value);
        }

        public IProcessingParameters ProcessingParameters
        {
            get=> Get();
            private set => Set(value);
        }

        public IVersionInfo VersionInfo
        {
            get=> Get();
            private set => Set(value);
        }

        public IFocusSettings FocusSettings
        {
            get=> Get();
            private set => Set(value);
        }

        private UnknownTypeHolder DwellTime
        {
            get => Get();
            set => Set(value);
        }

        double ISemAcquisitionParametersNoExtDep.DwellTime
        {
            // Returns 0 when no raw dwell data is held. If RawData contains no match, the group
            // value is empty and double.Parse throws a FormatException. Parsing uses the invariant
            // culture, so "2.5" reads as 2.5 on any system locale.
            get => null != DwellTime ? double.Parse(dwellRegex.Match(DwellTime.RawData).Groups[1].Value, CultureInfo.InvariantCulture) : 0;
            set => throw new NotSupportedException();
        }

        public bool IsUsedInDebrisAnalysis
        {
            get => Get();
            set => Set(value);
        }

        public bool IsSelectedForAcquisition
        {
            get => Get();
            set => Set(value);
        }

        public int OrderInAcquisition
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Exposes the privately settable ProcessingParameters through the interface without adding
        /// a setter.
        /// </summary>
        IProcessingParameters ISemAcquisitionParametersNoExtDep.ProcessingParameters
        {
            get => ProcessingParameters;
        }

        public bool IsMapsTileset => false;

        public void Clear()
        {
            LineIntegration = 1u;
            ScanInterlacing = 1u;
            AcquisitionType = default(AcquisitionType);
            IsUsedInDebrisAnalysis = false;
            IsSelectedForAcquisition = true;
            OrderInAcquisition = Int32.MaxValue; // no specific order in acquisition

            (MeaSettings as ISemMeaSettingsNoExtDep)?.Clear();
            // The null-conditional calls skip any nested object that is null. The cast above skips
            // MeaSettings when it does not implement ISemMeaSettingsNoExtDep.
            VsAcquisitionParameters?.Clear();
            ReducedAreaParameters?.Clear();
            ProcessingParameters?.Clear();
        }

        private void InitializeCollections()
        {
            ReducedAreaParameters = new ReducedAreaParameters();
            ProcessingParameters = new ProcessingParameters();
            VsAcquisitionParameters = new OfflineVsAcquisitionParameters();
            MeaSettings = new OfflineSemMeaSettingsCheckable();
            VersionInfo = new VersionInfo(1, 0, 0);
        }

        /// <summary>
        /// DataContract deserialization does not run the constructor, so this hook rebuilds the
        /// nested objects and resets defaults before the stored members are applied. Because of
        /// `new`, it hides the base class hook rather than overriding it.
        /// </summary>
        [OnDeserializing]
        internal new void OnDeserializing(StreamingContext context)
        {
            InitializeCollections();

            Clear();
            ApplyDefaultValues();
        }
    }
}
