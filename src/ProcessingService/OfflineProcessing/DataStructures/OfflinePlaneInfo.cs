/*
 * A plain, settable implementation of IPlaneInfo; VS1 parsing creates instances with only Label
 * set, to pad a layer's plane list.
 */
using Maps.Plugins.DataTypes;
using Maps.Plugins.Interfaces;

namespace ProcessingService.OfflineProcessing.DataStructures
{
    class OfflinePlaneInfo : IPlaneInfo
    {
        public string Label { get; set; }
        public LengthValue PlaneDepth { get; set; }
        public PositionValue PlanePosition { get; set; }
    }
}
