using System.Runtime.Serialization;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;

namespace Plugin.SEM.Model.Project
{
    /// <summary>
    /// The SEM plugin's application settings; offline processing keeps their defaults.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SemAppSettingsNoExtDep : SerializableBase, ISemAppSettingsNoExtDep
    {
    }
}
