/*
 * Holds a reduced-area flag and its rectangle in the SerializableBase bag. The constructor and the
 * deserializing callback both call Clear. A new or deserialized object therefore starts unused,
 * with a stored Rectangle whose edges read 0, and merged stored values then replace these.
 */
using System.Runtime.Serialization;
using Plugin.SEM.Infrastructure.Shared;
using Plugin.SEM.Interfaces;

namespace Plugin.SEM.Datastructures
{
    /// <summary>
    /// The part of each tile that is acquired when IsUsed is set.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ReducedAreaParameters : SerializableBase, IReducedAreaParameters
    {
        public ReducedAreaParameters()
        {
            // Stores the values explicitly, so Location is never null even before anything is set.
            Clear();
        }

        public bool IsUsed
        {
            get => Get();
            set => Set(value);
        }

        public Rectangle Location
        {
            get => Get();
            private set => Set(value);
        }

        public void Clear()
        {
            IsUsed = false;
            Location = new Rectangle();
        }

        /// <summary>
        /// This callback runs after the base callback has replaced the bag. Data that leaves out
        /// IsUsed or Location still yields an unused area with an empty rectangle rather than a
        /// null Location.
        /// </summary>
        [OnDeserializing]
        internal new void OnDeserializing(StreamingContext context)
        {
            Clear();
        }
    }

    [DataContract(IsReference = true)]
    public class Rectangle : SerializableBase
    {
        public double Left
        {
            get => Get();
            private set => Set(value);
        }

        public double Top
        {
            get => Get();
            private set => Set(value);
        }

        public double Right
        {
            get => Get();
            private set => Set(value);
        }

        public double Bottom
        {
            get => Get();
            private set => Set(value);
        }

        /// <summary>
        /// Four arguments select this overload. The property setters' one-argument Set calls
        /// resolve to SerializableBase.Set, which stores each value under the property's name.
        /// </summary>
        public void Set(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
