/*
 * Resolves plugin and layer folder paths for offline processing from a project path on disk
 * instead of from application data directories. The two single-argument layer folder getters build
 * their result under ProjectPath, so ProjectPath must be assigned before either is called.
 * GetPluginProjectFolder instead takes the project root as an argument and reads no state. Tile
 * and image layers share one folder pattern keyed only by the layer's display name.
 */
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;


namespace ProcessingService.OfflineProcessing.CoreServices
{
    internal class OfflineConfigurationProvider : IConfigurationProvider
    {
        #region IConfigurationProvider Properties

        /// <summary>
        /// The project root used by GetTileLayerDataFolder and GetImageLayerDataFolder; it is null
        /// until set, and Path.Combine throws ArgumentNullException when given a null part, so
        /// calling either getter before assignment fails.
        /// </summary>
        public string ProjectPath { get; set; }

        public string AppDataDir => throw new NotImplementedException();

        public string AppDataFullPath => throw new NotImplementedException();

        public string CurrentVersionAppDataFullPath => throw new NotImplementedException();

        public IEnumerable<string> LegacyVersionAppDataDirs => throw new NotImplementedException();
        #endregion

        #region IConfigurationProvider Methods

        public void DeleteLayerData(Guid pluginGuid, ILayerPluginInfo layerPluginInfo)
        {
            throw new NotImplementedException();
        }

        public void DeleteProjectData(Guid pluginGuid)
        {
            throw new NotImplementedException();
        }

        public void DeleteProjectData(Guid pluginGuid, Guid dataGuid)
        {
            throw new NotImplementedException();
        }

        public void DeleteSettings(Guid pluginGuid)
        {
            throw new NotImplementedException();
        }

        public T GetLayerData<T>(Guid pluginGuid, ILayerPluginInfo layerPluginInfo, DataContractResolver dataContractResolver = null)
        {
            throw new NotImplementedException();
        }

        public Stream GetLayerDataStream(Guid pluginGuid, ILayerPluginInfo layerPluginInfo)
        {
            throw new NotImplementedException();
        }

        public string GetLayerMetaDataFolder(ILayerPluginInfo layer)
        {
            throw new NotImplementedException();
        }

        public string GetLayerMetaDataFolder(string projectPath, ILayerPluginInfo layer)
        {
            throw new NotImplementedException();
        }

        public string GetPluginProjectFolder(Guid pluginGuid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The result does not depend on pluginGuid, so every plugin gets the same folder,
        /// projectPath\PluginData\SEM. For example, projectPath "proj" gives "proj\PluginData\SEM"
        /// with the Windows separator. A null projectPath makes Path.Combine throw
        /// ArgumentNullException.
        /// </summary>
        public string GetPluginProjectFolder(string projectPath, Guid pluginGuid)
        {
            return Path.Combine(projectPath, "PluginData", "SEM");
        }

        public T GetProjectData<T>(Guid pluginGuid, DataContractResolver resolver)
        {
            throw new NotImplementedException();
        }

        public T GetProjectData<T>(Guid pluginGuid, Guid dataGuid)
        {
            throw new NotImplementedException();
        }

        public Stream GetProjectDataStream(Guid pluginGuid)
        {
            throw new NotImplementedException();
        }

        public void Register(Guid pluginGuid, string folderName)
        {
            throw new NotImplementedException();
        }

        public T GetSettings<T>(Guid pluginGuid, DataContractResolver resolver, IDataContractSurrogate contractSurrogate)
        {
            throw new NotImplementedException();
        }

        public Stream GetSettingsStream(Guid pluginGuid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Combines ProjectPath, "LayersData", "Layer" and the layer's DisplayName as given. The
        /// name is not altered, so two layers with the same display name map to one folder, and a
        /// null layer throws NullReferenceException before Path.Combine runs.
        /// </summary>
        public string GetTileLayerDataFolder(ITileLayer layer)
        {
            return Path.Combine(ProjectPath, "LayersData", "Layer", layer.DisplayName);
        }

        public string GetTileLayerDataFolder(string projectPath, ITileLayer layer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Uses exactly the same pattern as GetTileLayerDataFolder, so an image layer and a tile
        /// layer with equal display names resolve to the same directory under ProjectPath.
        /// </summary>
        public string GetImageLayerDataFolder(IImageLayer layer)
        {
            return Path.Combine(ProjectPath, "LayersData", "Layer", layer.DisplayName);
        }
        public string GetImageLayerDataFolder(string projectPath, IImageLayer layer)
        {
            throw new NotImplementedException();
        }
        
        public void StoreLayerData(Guid pluginGuid, ILayerPluginInfo layerPluginInfo, object data)
        {
            throw new NotImplementedException();
        }

        public void StoreLayerData(Guid pluginGuid, string projectPath, ILayerPluginInfo layerPluginInfo, object data)
        {
            throw new NotImplementedException();
        }

        public void StoreProjectData(Guid pluginGuid, object data)
        {
            throw new NotImplementedException();
        }

        public void StoreProjectData(Guid pluginGuid, Guid dataGuid, object data)
        {
            throw new NotImplementedException();
        }

        public void StoreSettings(Guid pluginGuid, object data)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
