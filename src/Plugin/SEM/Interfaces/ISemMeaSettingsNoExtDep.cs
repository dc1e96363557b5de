using System.Collections.Generic;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// The energy levels of a multi-energy acquisition (MEA).
    /// </summary>
    public interface ISemMeaSettingsNoExtDep
    {
        IEnumerable<ISemMeaEnergyLevelNoExtDep> EnergyLevels { get; }
        ISemMeaEnergyLevelNoExtDep ReferenceEnergyLevel { get; }
        int ReferenceEnergyIndex { get; set; }
        double StartingEnergy { get; set; }
        int NumberOfEnergyLevels { get; set; }
        double OpticalSpacing { get; set; }
        IMaterial Material { get; set; }
        int ReferenceNumberOfFrames { get; set; }
        void Clear();
    }

    /// <summary>
    /// MEA settings with a flag per energy level that says whether the level is used.
    /// </summary>
    public interface ISemMeaSettingsCheckableNoExtDep : ISemMeaSettingsNoExtDep
    {
        int NumberOfUsedEnergyLevels { get; }
        int UsedEnergiesReferenceEnergyIndex { get; }
        void SetMeaEnergyUseFlag(int index, bool value);
    }

    public interface ISemMeaEnergyLevelNoExtDep
    {
        int NumberOfFrames { get; }
    }

    /// <summary>
    /// The specimen material, which gives sensible starting values for the energy levels.
    /// </summary>
    public interface IMaterial
    {
        double DefaultFirstSliceDepth { get; }
        double DefaultSliceThickness { get; }
        double GetLandingEnergy(double depth);
    }
}

namespace Plugin.SEM.Interfaces.Mea
{
    public interface ISemMeaEnergyLevel : ISemMeaEnergyLevelNoExtDep
    {
        new int NumberOfFrames { get; set; }
    }
}

namespace Plugin.SEM.Interfaces.Shared
{
    public interface ISemMeaEnergyLevelSettingParameters
    {
    }
}
