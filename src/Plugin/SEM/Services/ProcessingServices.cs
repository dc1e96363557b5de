using Maps.Plugins.Interfaces.Services;
using Rendario.Applications.Perseus.Base.Interfaces;
using Rendario.Applications.Perseus.Plugin.Interfaces.DataStructures;

namespace Rendario.Applications.Perseus.Plugin.Services
{
    /// <summary>
    /// The host services through which the planner finds where a layer's data is stored.
    /// </summary>
    public class DataStorageSettings
    {
        public DataStorageSettings(IApplicationService application, IConfigurationProvider configurationProvider, ILayersManagerService layersManager, IImageNameGenerator imageNameGenerator)
        {
            Application = application;
            ConfigurationProvider = configurationProvider;
            LayersManager = layersManager;
            ImageNameGenerator = imageNameGenerator;
        }

        public IApplicationService Application { get; }
        public IConfigurationProvider ConfigurationProvider { get; }
        public ILayersManagerService LayersManager { get; }
        public IImageNameGenerator ImageNameGenerator { get; }
    }

    public static class ProcessingManager
    {
        /// <summary>
        /// One tag per tile layer within a project; without a project the tag names the layer alone.
        /// </summary>
        public static string CreateTaskInfoTag(TileLayerInfo tileLayer, ProjectInfo project)
        {
            return project == null ? $"{tileLayer.Guid}" : $"{project.Guid}/{tileLayer.Guid}";
        }

        public static string CreateTaskDisplayName(TileLayerInfo tileLayer, ProjectInfo project)
        {
            return project == null ? tileLayer.DisplayName : $"{project.DisplayName} - {tileLayer.DisplayName}";
        }
    }
}
