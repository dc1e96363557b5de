/*
 * Small data-contract model types. VersionInfo keeps its three numbers, and
 * AutofunctionDescription its three strings, in the SerializableBase bag. ProcessingParameters'
 * Clear does nothing. DoublePair, BeamShiftXYCorrection and Pair<T> declare no members, so
 * serializing them writes no data. IsReference = true keeps shared objects shared in the stored
 * graph.
 */
using System.Runtime.Serialization;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Interfaces.Autofunctions;

namespace Plugin.SEM.Datastructures
{
    [DataContract(IsReference = true)]
    public class ProcessingParameters : SerializableBase, IProcessingParameters
    {
        /// <summary>
        /// Offline processing sets no parameters, so there is nothing to reset.
        /// </summary>
        public void Clear()
        {
        }
    }

    [DataContract(IsReference = true)]
    public class VersionInfo : SerializableBase, IVersionInfo
    {
        /// <summary>
        /// Each assignment goes through SerializableBase.Set. No handler can be subscribed yet, so
        /// no PropertyChanged event reaches anyone.
        /// </summary>
        public VersionInfo(int major, int minor, int build)
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        /// <summary>
        /// The setter is private, so after construction a value changes only when a stored bag is
        /// merged in during deserialization.
        /// </summary>
        public int Major { get => Get(); private set => Set(value); }
        public int Minor { get => Get(); private set => Set(value); }
        public int Build { get => Get(); private set => Set(value); }
    }

    [DataContract]
    public class DoublePair
    {
    }

    [DataContract]
    public class BeamShiftXYCorrection
    {
    }

    [DataContract]
    public class Pair<T>
    {
    }

    [DataContract(IsReference = true)]
    public class AutofunctionDescription : SerializableBase, IAutofunctionDescription
    {
        /// <summary>
        /// Reads null until a value is set, because Get returns null for reference types.
        /// </summary>
        public string ClassName { get => Get(); set => Set(value); }
        public string Name { get => Get(); set => Set(value); }
        public string Type { get => Get(); set => Set(value); }
    }
}
