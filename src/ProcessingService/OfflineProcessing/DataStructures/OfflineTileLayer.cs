/*
 * Represents a tile layer for offline processing as a property bag. Grid size, plane, overlap,
 * field width, origin, pixel format and display values are plain auto-properties that callers fill
 * in, and none of them is checked or reported on change. The layer's Guid comes from the
 * constructor and stays fixed. Tile pixel dimensions change only through SetScanResolution, and
 * tiles are supplied by assigning Tiles. None of the declared events, PropertyChanged included, is
 * raised by this code, so listeners see no updates.
 */
using Maps.Plugins.DataTypes;
using Maps.Plugins.Interfaces;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Timers;
using System.Windows.Media;

namespace ProcessingService.OfflineProcessing.DataStructures
{
    public class OfflineTileLayer : ITileLayer
    {
        #region Constructor

        /// <summary>
        /// Guid is get-only, so the value passed here is the layer's identity for the whole
        /// lifetime of the object.
        /// </summary>
        public OfflineTileLayer(Guid guid)
        {
            Guid = guid;
        }
        #endregion

        #region ITileLayer Data

        /// <summary>
        /// Columns and Rows are not linked to Tiles. Setting them neither creates nor removes
        /// tiles, and nothing checks that Tiles covers Columns × Rows positions.
        /// </summary>
        public uint Columns { get; set; }
        public uint Rows { get; set; }
        public uint Planes { get; set; }
        public LengthValue PlaneSpacing { get; set; }
        public LengthValue FirstPlaneDistance { get; set; }
        /// <summary>
        /// The plane indexes are independent values. Nothing checks that ReferencePlaneIndex,
        /// DisplayPlaneIndex or FirstPlaneIndex fall within Planes, or that they match keys in
        /// PlaneInfos.
        /// </summary>
        public int ReferencePlaneIndex { get; set; }
        public int DisplayPlaneIndex { get; set; }
        public int FirstPlaneIndex { get; set; }
        /// <summary>
        /// Keyed by plane index. It is null until assigned, and it keeps the caller's dictionary
        /// reference, so later edits to that dictionary are visible through the layer.
        /// </summary>
        public IDictionary<int, IPlaneInfo> PlaneInfos { get; set; }
        public bool PlanesUnaligned { get; set; }
        public uint TimeFrames { get; set; }
        /// <summary>
        /// The horizontal and vertical overlaps are stored exactly as given, with no range check.
        /// </summary>
        public double HorizontalOverlap { get; set; }
        public double VerticalOverlap { get; set; }
        /// <summary>
        /// TileHfw and TotalHfw are set separately. Nothing here derives TotalHfw from TileHfw,
        /// Columns and the overlaps, so callers must keep the two consistent.
        /// </summary>
        public LengthValue TileHfw { get; set; }

        public LengthValue TileVfw => throw new NotImplementedException();

        public LengthValue TotalHfw { get; set; }

        public LengthValue TotalVfw => throw new NotImplementedException();

        public PositionValue Origin { get; set; }
        public AngleValue ScanRotation { get; set; }
        /// <summary>
        /// The private setters mean SetScanResolution is the only way to change the tile pixel
        /// size, and it always sets width and height together.
        /// </summary>
        public int TilePixelWidth { get; private set; }
        public int TilePixelHeight { get; private set; }
        public PixelFormat PixelFormat  { get; set; }
        public int ReferenceChannelIndex { get; set; }
        /// <summary>
        /// Null until a caller assigns a collection, for example an OfflineTiles filled with
        /// OfflineTile entries. The indexer and enumeration then come from that collection.
        /// </summary>
        public ITiles Tiles { get; set; }
        public bool HasAcquiredTiles => throw new NotImplementedException();
        public bool AllTilesAreAcquired => throw new NotImplementedException();
        public bool IsGeneratedLayer => throw new NotImplementedException();
        /// <summary>
        /// Always reports zero rather than null, so a caller that treats null as "no timing
        /// available" sees an elapsed time of zero instead.
        /// </summary>
        public TimeSpan? ElapsedAcquisitionTime => TimeSpan.Zero;
        public Guid? RegistrationOverrideLayer { get; set; }
        public bool DisableAutoStitching { get; set; }
        public ReadOnlyObservableCollection<IChannelDefinition> ChannelDefinitions => throw new NotImplementedException();
        public ReadOnlyObservableCollection<IChannelGroup> ChannelGroups => throw new NotImplementedException();
        public bool SuspendTileUpdates { get; set; }
        public bool IsSparse => throw new NotImplementedException();
        public bool AutoHistogramEqualization { get; set; }
        public double? AcquisitionProgress { get; set; }
        /// <summary>
        /// The drag and rotation handlers are delegate properties, not events. Assigning with =
        /// replaces any handler already held, while += on the property combines delegates through
        /// get and set. No code here invokes them.
        /// </summary>
        public EventHandler DragStarted { get; set; }
        public EventHandler<PreviewLayerDraggingEventArgs> PreviewDragging { get; set; }
        public EventHandler<LayerDraggingEventArgs> Dragging { get; set; }
        public EventHandler<LayerDraggedEventArgs> DragFinished { get; set; }
        public EventHandler<RotatedEventArgs> ScanRotationChanged { get; set; }
        public MaskShape MaskShape { get; set; }
        #endregion

        public void UpdateQueuedState()
        {
            throw new NotSupportedException();
        }
        public Matrix AggregatedTransform => throw new NotImplementedException();
        public ReadOnlyObservableCollection<ILayer> Layers => throw new NotImplementedException();
        public Guid Guid { get; }
        public string DisplayName { get; set; }
        public double Opacity { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// A get-only auto-property that is never assigned in this class, so it always reads false
        /// whatever Visible holds.
        /// </summary>
        public bool ParentVisible { get; }
        public bool HiddenInTreeview { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool PaintOverChildren { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool IsSelected { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsDestroyed => throw new NotImplementedException();
        public LayerPermission Permissions { get; set; }

        public Guid PluginGuid { get; set; }
        public string MetaDataLocation => throw new NotImplementedException();
        public EventHandler<LocationChangedEventArgs> OriginChanged { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public EventHandler<string> DataSizeParameterChanged { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public List<Tuple<string, System.Windows.Media.Color>> Legend => throw new NotImplementedException();
        public PositionValue StagePosition => throw new NotImplementedException();
        public AngleValue LayerRotation => throw new NotImplementedException();
        public LengthValue Width => throw new NotImplementedException();
        public LengthValue Height => throw new NotImplementedException();
        public string ProjectFileSystemPath => throw new NotImplementedException();
        public IDictionary<string, string> Metadata => throw new NotImplementedException();
        public double? AdditiveOpacity { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        /// <summary>
        /// Implemented explicitly, so this member can only be reached through an ITileLayer
        /// reference, not through a variable typed as OfflineTileLayer.
        /// </summary>
        EventHandler<PropertyChangedEventArgs> ITileLayer.AcquisitionParameterChanged { 
            get => throw new NotImplementedException(); 
            set => throw new NotImplementedException(); 
        }
        public TileAcquisitionOrder TileAcquisitionOrder { get; set; }

        public event EventHandler DisplayNameChanged;
        public event EventHandler<ProgressEventArgs> AcquisitionProgressChanged;
        public event EventHandler Destroyed;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler AllTilesAreAcquiredChanged;
        public void AddChannel(IChannelDefinition channelDefinition)
        {
            throw new NotImplementedException();
        }

        public void ClearChannels()
        {
            throw new NotImplementedException();
        }

        public int CountAcquiredTiles()
        {
            throw new NotImplementedException();
        }

        public int CountTiles()
        {
            throw new NotImplementedException();
        }

        public int CountTilesToAcquire()
        {
            throw new NotImplementedException();
        }

        public IChannelDefinition CreateChannel()
        {
            throw new NotImplementedException();
        }

        public IChannelDefinition CreateChannel(ushort minPixelIntensity, ushort maxPixelIntensity)
        {
            throw new NotImplementedException();
        }

        public IPlaneInfo GetPlaneInfo(int planeIndex)
        {
            throw new NotImplementedException();
        }

        public IFovRectangle GetVisibleBounds()
        {
            throw new NotImplementedException();
        }

        public void Reset()
        {
            throw new NotImplementedException();
        }

        public void ResetPlane(int planeIndex)
        {
            throw new NotImplementedException();
        }

        public void Resize(uint newColumns, uint newRows)
        {
            throw new NotImplementedException();
        }

        public void ResizeWithMask(uint newColumns, uint newRows)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stores width and height as the tile pixel size with no check for zero or negative
        /// values. For example, SetScanResolution(0, -1) is accepted, and TilePixelWidth then reads
        /// 0 and TilePixelHeight reads -1.
        /// </summary>
        public void SetScanResolution(int width, int height)
        {
            TilePixelWidth = width;
            TilePixelHeight = height;
        }
        public void GetScanResolution(out int width, out int height)
        {
            throw new NotImplementedException();
        }

        public void SetPlaneInfo(int planeIndex, string label, LengthValue? depth = null)
        {
            throw new NotImplementedException();
        }

        public void TryRefreshGridMask()
        {
            throw new NotImplementedException();
        }

        public void ApplyTransform(Matrix transform, string description)
        {
            throw new NotImplementedException();
        }

        public void RemoveChannel(IChannelDefinition channelDefinition)
        {
            throw new NotImplementedException();
        }

        public int CountVisibleAcquiredTiles()
        {
            throw new NotImplementedException();
        }

        public IChannelGroup CreateChannelGroup()
        {
            throw new NotImplementedException();
        }

        public void RemoveChannelGroup(IChannelGroup channelGroup)
        {
            throw new NotImplementedException();
        }

        public void RemoveChannelGroup(Guid channelGroupId)
        {
            throw new NotImplementedException();
        }

        public void AddChannelGroup(IChannelGroup group)
        {
            throw new NotImplementedException();
        }
    }
}
