/*
 * Contracts for a tile layer's acquisition parameters: MEA settings with per-level use flags, the
 * reduced area, dwell time and processing parameters. ProcessingPlannerService reads the first
 * three. IVersionInfo and IFocusSettings declare nothing.
 */
using Plugin.SEM.Datastructures;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// The SEM acquisition parameters of one tile layer.
    /// </summary>
    public interface ISemAcquisitionParametersNoExtDep
    {
        ISemMeaSettingsCheckableNoExtDep MeaSettings { get; }
        IReducedAreaParameters ReducedAreaParameters { get; }
        double DwellTime { get; set; }
        IProcessingParameters ProcessingParameters { get; }
    }

    public interface IReducedAreaParameters
    {
        bool IsUsed { get; set; }
        /// <summary>
        /// There is no setter, but Rectangle.Set is public, so the edges of the returned rectangle
        /// can still be changed.
        /// </summary>
        Rectangle Location { get; }
        void Clear();
    }

    public interface IVsAcquisitionParametersNoExtDep
    {
        void Clear();
    }

    public interface IProcessingParameters
    {
        void Clear();
    }

    public interface IVersionInfo
    {
    }

    public interface IFocusSettings
    {
    }
}
