using Maps.Plugins.Interfaces;
using Plugin.SEM.Interfaces;

namespace Rendario.Applications.Perseus.Plugin.SEM.Plugin.AcquisitionSettings
{
    public static class ProcessingHelpers
    {
        /// <summary>
        /// Makes the layer's plane count cover its plane infos, so that every plane info has a
        /// plane.
        /// </summary>
        public static void FixPlaneInfos(ITileLayer tileLayer, ISemAcquisitionParametersNoExtDep acquisitionParameters)
        {
            if (tileLayer.Planes < tileLayer.PlaneInfos.Count)
                tileLayer.Planes = (uint)tileLayer.PlaneInfos.Count;
        }
    }
}
