// Stand-in for the host acquisition program's base library: its value types, the project and
// layer descriptions handed to plugins, and the tile name generator interface.
using System;
using Maps.Plugins.DataTypes;
using Rendario.Applications.Perseus.Base.Types;

namespace Rendario.Applications.Perseus.Base.Types
{
    public struct Length
    {
        public enum LengthUnit
        {
            Meter,
        }

        public Length(double value, LengthUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }
        public LengthUnit Unit { get; }
    }

    public class EventArgs<T> : EventArgs
    {
    }

    public struct Position
    {
    }

    public struct Angle
    {
    }
}

namespace Rendario.Applications.Perseus.Base.Interfaces
{
    public interface IImageNameGenerator
    {
        string GetTileFilename(int row, int column, int plane, int channel, int timeFrame, string extension);
    }
}

namespace Rendario.Applications.Perseus.Plugin.Interfaces.DataStructures
{
    public class ProjectInfo
    {
        public ProjectInfo(Guid guid, string displayName)
        {
            Guid = guid;
            DisplayName = displayName;
        }

        public Guid Guid { get; }
        public string DisplayName { get; }
    }

    public class TileLayerInfo
    {
        public TileLayerInfo(Guid guid, string displayName)
        {
            Guid = guid;
            DisplayName = displayName;
        }

        public Guid Guid { get; }
        public string DisplayName { get; }
    }
}

namespace Maps.Common.Extensions
{
    public static class LengthExtensions
    {
        /// <summary>
        /// Meter is the only unit, so the value is taken as it is.
        /// </summary>
        public static LengthValue ToPluginType(this Length length)
        {
            return new LengthValue(length.Value);
        }
    }
}
