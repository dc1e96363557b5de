using System.Runtime.Serialization;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces.Mea;

namespace Plugin.SEM.Model.Project
{
    /// <summary>
    /// One energy level of a multi-energy acquisition: the optical depth it reaches, the landing
    /// energy and beam current that reach it, and the frames acquired at it.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SemMeaEnergyLevel : SerializableBase, ISemMeaEnergyLevel
    {
        public SemMeaEnergyLevel(double opticalDepth, double landingEnergy, double beamCurrent)
        {
            OpticalDepth = opticalDepth;
            LandingEnergy = landingEnergy;
            BeamCurrent = beamCurrent;
            NumberOfFrames = 1;
        }

        public double OpticalDepth { get => Get(); private set => Set(value); }
        public double LandingEnergy { get => Get(); private set => Set(value); }
        public double BeamCurrent { get => Get(); private set => Set(value); }
        public int NumberOfFrames { get => Get(); set => Set(value); }
    }
}
