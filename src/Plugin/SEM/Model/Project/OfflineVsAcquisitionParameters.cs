/*
 * Holds the VS acquisition settings: beam-current and beam-mode flags, drift correction state and
 * the beam shift corrections kept per key pair. Clear sets the defaults and replaces the
 * corrections dictionary. The deserialization hook calls Clear so that defaults are in place
 * before stored values arrive. Clear leaves UseBeamMode and LastOverviewCorrection unchanged.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;

namespace Plugin.SEM.Model.Project
{
    [DataContract(Name = "VsAcquisitionParameters", IsReference = true)]
    public class OfflineVsAcquisitionParameters : SerializableBase, IVsAcquisitionParametersNoExtDep
    {
        public OfflineVsAcquisitionParameters()
        {
            Clear();
        }

        /// <summary>
        /// Runs before the stored members are read, so LastCorrections is a usable dictionary even
        /// when the stream omits it.
        /// </summary>
        [OnDeserializing]
        internal new void OnDeserializing(StreamingContext context)
        {
            Clear();
            ApplyDefaultValues();
        }


        public bool UseCustomBeamCurrent
        {
            get => Get();
            set => Set(value);
        }

        public bool UseBeamMode
        {
            get => Get();
            set => Set(value);
        }

        public bool DriftCorrected
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Calculated long term drift corrected beam shift.
        /// </summary>
        public DoublePair LongTermDriftCorrection
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Last position at which the overview was acquired (including beam and stage shift)
        /// </summary>
        public BeamShiftXYCorrection LastOverviewCorrection
        {
            get => Get();
            set => Set(value);
        }

        public int AcquireEveryNthCut
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Maps collectionId being the key to the shifts used
        /// </summary>
        [DataMember]
        public Dictionary<Pair<int>, BeamShiftXYCorrection> LastCorrections { get; private set; }

        public void Clear()
        {
            UseCustomBeamCurrent = false;
            // Unlike the other flags, drift correction defaults to on.
            DriftCorrected = true;
            LongTermDriftCorrection = new DoublePair();
            // Assigns a new instance rather than clearing the old one, so code still holding the
            // previous dictionary keeps its entries.
            LastCorrections = new Dictionary<Pair<int>, BeamShiftXYCorrection>();
            // A value of 1 acquires on every cut.
            AcquireEveryNthCut = 1;
        }
    }
}
