using System.Runtime.Serialization;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;

namespace Plugin.SEM.Infrastructure.Project
{
    /// <summary>
    /// The project's SEM settings, stored in the project's SEM.data.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SemProjectSettings : SerializableBase, ISemProjectSettings
    {
    }
}
