/*
 * Turns a tile layer into one MeaProcessingTaskParameters per tile and hands them to the
 * processing manager in a single call. It reads acquisition parameters from the helper, and
 * reaches the layer's data folder and each tile file name through DataStorageSettings. Queueing is
 * bracketed by SuspendProcessing and ResumeProcessing.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BraroTec.ProcessingService.TaskDefinitions;
using Maps.Plugins.Interfaces;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Infrastructure;
using Plugin.SEM.Interfaces;
using Rendario.Applications.Perseus.Plugin.SEM.MEAProcessing;
using Rendario.Applications.Perseus.Plugin.Services;

namespace Rendario.Applications.Perseus.Plugin.SEM.Manager
{
    /// <summary>
    /// Plans the processing of a tile layer's acquisition: one MEA processing task per tile.
    /// </summary>
    public class ProcessingPlannerService
    {
        private readonly ISemProcessingManager processingManager;
        private readonly IProcessingHelperNoExtDep processingHelper;
        private readonly DataStorageSettings dataStorageSettings;

        public ProcessingPlannerService(ISemProcessingManager processingManager, IProcessingHelperNoExtDep processingHelper, DataStorageSettings dataStorageSettings)
        {
            this.processingManager = processingManager;
            this.processingHelper = processingHelper;
            this.dataStorageSettings = dataStorageSettings;
        }

        /// <summary>
        /// Replays the layer's acquisition and queues the task that each tile would have queued, in
        /// the layer's tile order; tiles not marked acquired are planned only when
        /// includeNotAcquiredTiles is set.
        /// </summary>
        public Task SimulateAcquisitionAsync(ITileLayer tileLayer, bool includeNotAcquiredTiles, ProcessingOptions options)
        {
            // Null parameters throw an ArgumentException naming the layer, before anything is
            // built or queued.
            ISemAcquisitionParametersNoExtDep parameters = processingHelper.GetTilesetParameters(tileLayer)
                ?? throw new ArgumentException($"The tile layer {tileLayer.DisplayName} ({tileLayer.Guid}) has no acquisition parameters.", nameof(tileLayer));
            string folder = dataStorageSettings.ConfigurationProvider.GetTileLayerDataFolder(tileLayer);
            // The energy settings, dwell time and reduced area are the layer's, the same for each tile.
            int usedEnergyLevels = parameters.MeaSettings.NumberOfUsedEnergyLevels;
            int referenceEnergyIndex = parameters.MeaSettings.UsedEnergiesReferenceEnergyIndex;
            double dwellTime = parameters.DwellTime;
            IReducedAreaParameters reducedArea = parameters.ReducedAreaParameters;
            // If the area is unused, every task gets null, meaning the whole tile. Otherwise every
            // task shares this same Rectangle instance, so a later change to it shows in all of
            // them.
            Rectangle reducedAreaLocation = reducedArea.IsUsed ? reducedArea.Location : null;

            // ToList builds the whole list, in the order Tiles enumerates, before processing is
            // suspended. Unacquired tiles are skipped unless includeNotAcquiredTiles is set.
            var tasks = tileLayer.Tiles
                .Where(tile => includeNotAcquiredTiles || tile.Acquired)
                .Select(tile => (TaskParameters)new MeaProcessingTaskParameters
                {
                    // InputFiles has one path per plane, numbered from FirstPlaneIndex, each with
                    // channel 0, time frame 0 and a tif extension. For example, FirstPlaneIndex -1
                    // with 3 planes gives planes -1, 0 and 1. If Planes is 0, the list is empty.
                    TileLayerGuid = tileLayer.Guid,
                    Row = tile.Row,
                    Column = tile.Column,
                    InputFiles = Enumerable.Range(tileLayer.FirstPlaneIndex, (int)tileLayer.Planes)
                        .Select(plane => Path.Combine(folder, dataStorageSettings.ImageNameGenerator.GetTileFilename(tile.Row, tile.Column, plane, 0, 0, "tif")))
                        .ToList(),
                    NumberOfUsedEnergyLevels = usedEnergyLevels,
                    ReferenceEnergyIndex = referenceEnergyIndex,
                    DwellTime = dwellTime,
                    ReducedArea = reducedAreaLocation,
                    VsVersion = options.VsVersion,
                })
                .ToList();

            // The finally block resumes processing even when AddTasksToQueue throws, so a failed
            // queueing never leaves the manager suspended.
            processingManager.SuspendProcessing();
            try
            {
                processingManager.AddTasksToQueue(tileLayer, tasks);
            }
            finally
            {
                processingManager.ResumeProcessing();
            }
            // All the work above runs synchronously, so errors are thrown directly to the caller
            // instead of being stored in the returned task.
            return Task.CompletedTask;
        }
    }
}
