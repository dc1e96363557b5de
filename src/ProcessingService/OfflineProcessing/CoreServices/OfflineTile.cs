/*
 * Holds one tile's grid position and its acquisition flags as plain settable values for offline
 * processing. Nothing reacts when they change, IsDestroyed always reads false, and no code here
 * raises Destroyed.
 */
using System;
using Maps.Plugins.Interfaces;

namespace ProcessingService.OfflineProcessing.CoreServices
{
    internal class OfflineTile :  ITile
    {
        public Guid TileLayerGuid => throw new NotImplementedException();

        public int Column { get; set; }
        public int Row { get; set; }
        public bool InProgress { get; set; }
        public bool Queued { get; set; }
        public bool Acquired { get; set; }
        public bool IsDestroyed => false;

#pragma warning disable 67
        public event EventHandler Destroyed;
#pragma warning restore 67
    }
}
