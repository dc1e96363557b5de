/*
 * Answers layer queries during offline processing from a list of tile layers that the caller
 * supplies. TileLayers is the only state. The caller assigns it, and GetAllLayers returns that
 * same list as a sequence of ILayer, so every layer seen through this service is a tile layer. No
 * code here raises any of the declared events, so subscribers to notifications about added,
 * removed, moved or changed layers are never called.
 */
using Rendario.Applications.Perseus.Base.Types;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace ProcessingService.OfflineProcessing.CoreServices
{
    internal class OfflineLayersManagerService : ILayersManagerService
    {
        /// <summary>
        /// Null until assigned. The property stores the caller's list reference, so adding to or
        /// removing from that list later changes what GetAllLayers yields without any call to this
        /// service.
        /// </summary>
        public List<ITileLayer> TileLayers { get; set; }

        #region Application Layer Manipulation
        #region Implementation of ILayersManagerService

#pragma warning disable 67
        public event EventHandler<LayerEventArgs> LayerBeingRemoved;
        public event EventHandler<LayerEventArgs> LayerRemoved;
        public event EventHandler<LayerEventArgs> LayerAdded;
        public event EventHandler<LayerEventArgs> LayerMoved;
        public event EventHandler<TileLayerEventArgs> TileLayerReset;
        public event EventHandler<TileLayerPlaneEventArgs> TileLayerPlaneReset;
        public event EventHandler<TileLayerResizedEventArgs> TileLayerResized;
        public event EventHandler<TileLayerChangeEventArgs> TileLayerPropertyChanged;
        public event EventHandler<TileLayerEventArgs> TileLayerAcquiredChanged;
        public event EventHandler<TileLayerEventArgs> TilesQueuedStateInvalidated;
        public event EventHandler CurrentLayerChanged;
        public event EventHandler<ChannelChangeEventArgs> ChannelPropertyChanged;
        public event EventHandler<ChannelGroupChangeEventArgs> ChannelGroupPropertyChanged;

        public ITileLayer CopyTileLayer(string name, ILayerGroup targetLayerGroup, Position position, ITileLayer tileLayerToCopy, Guid? newPluginGuid)
        {
            throw new NotImplementedException();
        }

        public IAnnotationLayer CreateAnnotationLayer(string name, ILayerGroup targetLayerGroup, Position position, Angle layerRotation, Length width, Length height, IAnnotationManager annotationManager, bool hiddenInTreeview = false, bool expandParent = true, bool withCenterCrosshairs = false, bool checkDisplayName = true)
        {
            throw new NotImplementedException();
        }

        public ILayerGroup CreateLayerGroup(string name, ILayerGroup targetLayerGroup = null, bool hiddenInTreeview = false)
        {
            throw new NotImplementedException();
        }

        public ITileLayer CreateNewTileLayer(TileLayerCreationParameters parameters)
        {
            throw new NotImplementedException();
        }

        public ITileLayer CreateSubTiles(ITileLayer currentTileLayer, ITile selectedTile, uint numberSubtiles, ILayerGroup targetGroup, ITileLayerManager tileLayerManager)
        {
            throw new NotImplementedException();
        }

        public void DeleteLayer(ILayer layer)
        {
            throw new NotImplementedException();
        }

        public ILayer FindLayer(Guid layerGuid)
        {
            throw new NotImplementedException();
        }

        public T FindNearestParentOfType<T>(Guid layerGuid)
        {
            throw new NotImplementedException();
        }

        public bool IsLayerInHiddenGroupLayer(ILayer layer)
        {
            throw new NotImplementedException();
        }

        public ILayerGroup FindParent(Guid layerGuid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the TileLayers list itself. This works because IEnumerable&lt;T&gt; is covariant
        /// and ITileLayer is an ILayer, so a List&lt;ITileLayer&gt; can be returned as
        /// IEnumerable&lt;ILayer&gt;. If TileLayers was never set, the result is null rather than
        /// an empty sequence, and a foreach over it throws NullReferenceException.
        /// </summary>
        public IEnumerable<ILayer> GetAllLayers()
        {
            return TileLayers;
        }

        public IEnumerable<ILayerGroup> GetRootLayerGroups()
        {
            throw new NotImplementedException();
        }

        public ITileLayerManager GetTileLayerManager(ITileLayer tileLayer)
        {
            throw new NotImplementedException();
        }

        public void MoveLayer(ILayer layer, ILayerGroup targetLayerGroup, int? newLayerIndex = null)
        {
            throw new NotImplementedException();
        }

        public void MoveLayerBack(ILayer layer)
        {
            throw new NotImplementedException();
        }

        public void MoveLayerForward(ILayer layer)
        {
            throw new NotImplementedException();
        }

        public string VerifyLayerDisplayName(ILayer layer, string displayName)
        {
            throw new NotImplementedException();
        }

        #endregion
        #endregion

        #region Layer Dispatcher Methods

        /// <summary>
        /// A call with three or fewer arguments binds to the three-parameter CreateLayerGroup
        /// above, because C# prefers the candidate that needs no default values filled in. Only a
        /// call that passes previewCreationCallback reaches this overload.
        /// </summary>
        public ILayerGroup CreateLayerGroup(string name, ILayerGroup targetLayerGroup = null, bool hiddenInTreeview = false, LayerGroupCallback previewCreationCallback = null)
        {
            throw new NotImplementedException();
        }
        #endregion

        public string GetTilesLocation(ITileLayer tileLayer)
        {
            throw new NotImplementedException();
        }

        public Task<DataSize> EstimatePyramidDataSize(ITileLayer layer, CancellationToken cancellationToken, int? channelsToProcess = null)
        {
            throw new NotImplementedException();
        }

        public Task<DataSize> EstimateLayerCoreDataSize(ITileLayer layer, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public Guid? CreatePyramidImageFrom(string imageLayerPath, IImageLayer inputImageLayer, IProgressTracker tracker, CancellationToken cancellationToken, out string errorMessage)
        {
            throw new NotImplementedException();
        }

        public void DeleteChannel(Guid layerGuid, Guid channelGuid)
        {
            throw new NotImplementedException();
        }

        public void DeleteChannels(Guid layerGuid, IEnumerable<Guid> channelGuids)
        {
            throw new NotImplementedException();
        }

        public IImageLayer CreateImagePyramidLayer(string layerName, ILayerGroup targetGroup, string sourceImagePath, Position position, Angle rotation, Length hfw, IImageLayerManager imageLayerManager, bool addAsBackground = false)
        {
            throw new NotImplementedException();
        }
        #pragma warning restore 67
    }
}
