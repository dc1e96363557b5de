/*
 * Wires offline implementations of the application services into a ProcessingPlannerService.
 * OfflineProcessingManager passes the planner's tasks on to the given processing service.
 * ParseProject loads a project and hands its data to those services, and ProcessTileset then runs
 * the planner's acquisition simulation for one tile layer. Options must be set before
 * ParseProject, which writes its VsVersion, and ParseProject must run before ProcessTileset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Rendario.Applications.Perseus.Base.Types;
using Rendario.Applications.Perseus.Plugin.Interfaces.DataStructures;
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.Services;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Plugin.SEM.Infrastructure;
using Plugin.SEM.Model.Project;
using ProcessingService.OfflineProcessing.CoreServices;
using ProcessingService.OfflineProcessing.DataStructures;
using ProcessingService.OfflineProcessing.SemServices;
using BraroTec.ProcessingService.Service;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Interfaces;
using BraroTec.ProcessingService.TaskDefinitions;

namespace ProcessingService.OfflineProcessing.Parsing
{
    public class Parser
    {
        private readonly ProcessingPlannerService planner;
        private readonly OfflineProjectHelper projectHelper;
        private readonly OfflineLayersManagerService layersManager;
        private readonly OfflineConfigurationProvider configurationProvider; 
        private readonly OfflineApplication application;
        private readonly OfflineProcessingManager processingManager;
        /// <summary>
        /// Maps each tile layer's Guid to its acquisition parameters. OfflineProjectHelper holds
        /// this same instance.
        /// </summary>
        private readonly Dictionary<Guid, ISemAcquisitionParametersNoExtDep> cache 
            = new Dictionary<Guid, ISemAcquisitionParametersNoExtDep>();

        public Parser(IProcessingService processingService)
        {
            layersManager = new OfflineLayersManagerService();
            configurationProvider = new OfflineConfigurationProvider();
            application = new OfflineApplication();
            processingManager = new OfflineProcessingManager(processingService);
            projectHelper = new OfflineProjectHelper();

            // The same application, configuration and layer manager instances are shared with the
            // planner, so values set on them later in ParseProject are what the planner sees.
            var dataStorageSettings = new DataStorageSettings(application, configurationProvider, layersManager, new OfflineImageDataService());
            planner = new ProcessingPlannerService(processingManager, projectHelper, dataStorageSettings);
            VS2.Init();
        }

        /// <summary>
        /// Replaces the cached pairs and the layer manager's layer list with the given layers. Two
        /// layers with the same Guid make Add throw.
        /// </summary>
        internal void FillCache(List<System.Tuple<ITileLayer, ISemAcquisitionParametersNoExtDep>> layers)
        {
            // Cleared in place rather than replaced, because OfflineProjectHelper keeps a
            // reference to this dictionary.
            cache.Clear();
            foreach (var item in layers)
                cache.Add(item.Item1.Guid, item.Item2);
            // The layer manager receives the tile layers only, in the given order.
            layersManager.TileLayers = layers.Select(x => x.Item1).ToList();
        }

        public void ParseProject(string path)
        {
            // Only the parse and the VsVersion copy run under the invariant culture. The service
            // setup below runs in the caller's culture again.
            using(CultureBlock.UseInvariantCulture())
            {
                // The format is chosen by the presence of SEM.data in the project folder; without
                // it the project is read as the older format.
                if (IsVS2(path))
                    Project = VS2.ParseMaps3Project(path);
                else
                    Project = VS1.ParseMaps2Project(path);
                // Throws NullReferenceException if Options was not set beforehand.
                Options.VsVersion = this.Project.VsVersion;
            }
            configurationProvider.ProjectPath = path;
            application.CurrentProject = Project;
            // Must precede the next line so the helper receives a filled cache.
            FillCache(Project.TileLayers);
            // Passes the dictionary itself, so later FillCache calls are seen by the helper as
            // well.
            projectHelper.FillCache(cache);
            projectHelper.SemProjectSettings = Project.Settings;
            processingManager.ProjectInfo = new ProjectInfo(Project.Guid, Project.DisplayName);
        }

        public Project Project { get; set; }
        public ProcessingOptions Options { get; set; }

        public async Task ProcessTileset(ITileLayer tileLayer)
        {
            await planner.SimulateAcquisitionAsync(tileLayer, false, Options);
        }

        /// <summary>
        /// Only the file's existence is checked; its contents are not read here.
        /// </summary>
        public bool IsVS2(string path) => File.Exists(Path.Combine(path, "SEM.data"));
    }
}
