/*
 * Two enums, each with two members: job types and acquisition types.
 */
namespace Plugin.SEM.Interfaces.Enums
{
    public enum JobType
    {
        Regular,
        OpenReducedAreaConfiguration,
    }

    public enum AcquisitionType
    {
        Standard,
        VariablePressureGun,
    }
}
