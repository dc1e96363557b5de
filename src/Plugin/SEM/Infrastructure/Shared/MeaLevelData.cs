/*
 * Three member-less data-contract types, so serializing any of them writes an element with no
 * data.
 */
using System.Runtime.Serialization;
using Plugin.SEM.Interfaces.Shared;

namespace Plugin.SEM.Infrastructure.Shared
{
    [DataContract]
    public class SemMeaEnergyLevelSettingParameters : ISemMeaEnergyLevelSettingParameters
    {
    }

    [DataContract]
    public class AutoFunctionInfo
    {
    }

    [DataContract]
    public class AutofunctionResult
    {
    }
}
