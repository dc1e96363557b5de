// Stand-in for the host acquisition program's plugin interface: the layer, tile and project types
// that the offline code implements or hands on. Only the members that some code calls are declared.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Maps.Plugins.DataTypes;

namespace Maps.Plugins.Interfaces
{
    public interface ILayer
    {
        Guid Guid { get; }
        string DisplayName { get; }
    }

    public interface ITileLayer : ILayer
    {
        uint Columns { get; }
        uint Rows { get; }
        uint Planes { get; set; }
        int FirstPlaneIndex { get; }
        IDictionary<int, IPlaneInfo> PlaneInfos { get; }
        ITiles Tiles { get; }
        EventHandler<PropertyChangedEventArgs> AcquisitionParameterChanged { get; set; }
    }

    public interface ITile
    {
        int Column { get; }
        int Row { get; }
        bool Acquired { get; }
        bool Queued { get; }
        bool InProgress { get; }
    }

    public interface ITiles : IEnumerable<ITile>
    {
        ITile this[int column, int row] { get; }
    }

    public interface IPlaneInfo
    {
        string Label { get; set; }
        LengthValue PlaneDepth { get; set; }
        PositionValue PlanePosition { get; set; }
    }

    public interface IImageLayer : ILayer
    {
    }

    public interface IProjectInfo
    {
    }

    public interface IHolderInfo
    {
    }

    public interface ILayerGroup
    {
    }

    public interface ILayerPluginInfo
    {
    }

    public interface IChannelDefinition
    {
    }

    public interface IChannelGroup
    {
    }

    public interface IFovRectangle
    {
    }

    public interface IAnnotationLayer
    {
    }

    public interface IAnnotationManager
    {
    }

    public interface ITileLayerManager
    {
    }

    public interface IImageLayerManager
    {
    }

    public delegate void LayerGroupCallback();

    public enum MaskShape
    {
    }

    public enum LayerPermission
    {
    }

    public enum TileAcquisitionOrder
    {
    }

    public class PreviewLayerDraggingEventArgs
    {
    }

    public class LayerDraggingEventArgs
    {
    }

    public class LayerDraggedEventArgs
    {
    }

    public class RotatedEventArgs
    {
    }

    public class LocationChangedEventArgs
    {
    }

    public class ProgressEventArgs
    {
    }

    public class LayerNotFoundException : Exception
    {
        public LayerNotFoundException(Guid layerGuid)
            : base($"The layer {layerGuid} was not found.")
        {
        }
    }
}
