/*
 * Checks how a parsed project's tile layers become processing tasks. ProcessTileset queues one MEA
 * processing task per acquired tile through an IProcessingService. Each task is chained on the
 * task queued before it in the same layer, using the id the service returned. A second call
 * continues a layer's chain, while a new layer starts its own. The in-memory service records each
 * queued task with its group and queue name. A stub that refuses its first task shows that a
 * refused task is not used as a parent. A layer that the project does not hold is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BraroTec.ProcessingService.Service;
using BraroTec.ProcessingService.Service.DataContracts;
using Maps.Plugins.Interfaces.Services;
using Plugin.SEM.Datastructures.Enums;
using ProcessingService.OfflineProcessing.DataStructures;
using ProcessingService.OfflineProcessing.Parsing;
using Rendario.Applications.Perseus.Plugin.SEM.MEAProcessing;
using Xunit;

namespace OfflineProcessing.Tests
{
    /// <summary>
    /// The processing of a parsed project's tile sets, queued with the processing service.
    /// </summary>
    public class ProcessingTests
    {
        [Fact]
        public async Task ProcessTileset_QueuesOneTaskPerAcquiredTileChainedWithinEachLayer()
        {
            var service = new InMemoryProcessingService();
            Parser parser = Samples.Parse(Samples.Newer, service);
            foreach (var layer in parser.Project.TileLayers)
                await parser.ProcessTileset(layer.Item1);

            var hippocampus = parser.Project.TileLayers[0].Item1;
            // Three acquired Hippocampus tiles and two Thalamus tiles give five tasks, queued
            // layer by layer.
            Assert.Equal(5, service.Tasks.Count);
            var first = service.Tasks.Take(3).ToList();
            Assert.Equal(new[] { (0, 0), (1, 0), (1, 1) }, first.Select(t => Parameters(t)).Select(p => (p.Row, p.Column)));
            MeaProcessingTaskParameters parameters = Parameters(first[2]);
            string folder = Path.Combine(Samples.Newer, "LayersData", "Layer", "Hippocampus");
            // Each task gets one input file per plane, planes 3 and 4, named by FilenameBuilder
            // inside the layer's folder under LayersData/Layer.
            Assert.Equal(
                new[] { 3, 4 }.Select(plane => Path.Combine(folder, FilenameBuilder.GetTileFilename(1, 1, plane, 0, 0, null, "tif"))),
                parameters.InputFiles);
            Assert.Equal(hippocampus.Guid, parameters.TileLayerGuid);
            // The flags true, false, true give two used levels, and reference index 1 is counted
            // over used levels only, as UsedEnergiesReferenceEnergyIndex is in the parsing tests.
            Assert.Equal((2, 1, 12.5, VsVersion.Version2), (parameters.NumberOfUsedEnergyLevels, parameters.ReferenceEnergyIndex, parameters.DwellTime, parameters.VsVersion));
            Assert.Equal((0.2, 0.7), (parameters.ReducedArea.Left, parameters.ReducedArea.Bottom));
            // The first Thalamus task carries no reduced area.
            Assert.Null(Parameters(service.Tasks[3]).ReducedArea);

            Assert.All(service.Tasks, t => Assert.Equal("Maps", t.QueueName));
            // All tasks of one layer share one group, whose display name holds both the project
            // and the layer names, while each layer gets its own group tag.
            Assert.Single(first.Select(t => (t.Group.Tag, t.Group.DisplayName)).Distinct());
            Assert.Contains("Newer sample", first[0].Group.DisplayName);
            Assert.Contains("Hippocampus", first[0].Group.DisplayName);
            Assert.NotEqual(first[0].Group.Tag, service.Tasks[3].Group.Tag);
            // Parent ids are the ids the service returned: task 2 waits on 1 and task 3 on 2, the
            // first Thalamus task has no parent, and the next one waits on 4.
            Assert.Equal(new[] { "", "1", "2", "", "4" }, service.Tasks.Select(t => string.Join(",", t.Task.Dependencies.ParentTaskIds)));
        }

        [Fact]
        public async Task ProcessTileset_RefusesALayerThatTheProjectDoesNotHold()
        {
            Parser parser = Samples.Parse(Samples.Newer);
            // The stranger has the right type but a new Guid, so only the project's own layer list
            // can reject it.
            var stranger = new OfflineTileLayer(Guid.NewGuid()) { DisplayName = "Stranger" };

            Exception error = await Assert.ThrowsAnyAsync<Exception>(() => parser.ProcessTileset(stranger));

            // The error message names the refused layer.
            Assert.Contains("Stranger", error.Message);
        }

        [Fact]
        public async Task ProcessTileset_ChainsALayersNewTasksAfterItsLastOne()
        {
            var service = new InMemoryProcessingService();
            Parser parser = Samples.Parse(Samples.Newer, service);
            var layer = parser.Project.TileLayers[0].Item1;

            await parser.ProcessTileset(layer);
            // A second call queues three more tasks for the same layer.
            await parser.ProcessTileset(layer);

            Assert.Equal(6, service.Tasks.Count);
            // The first task of the second call waits on id 3, the last task of the first call.
            Assert.Equal(new[] { 3 }, service.Tasks[3].Task.Dependencies.ParentTaskIds);
        }

        [Fact]
        public async Task ProcessTileset_DoesNotChainATaskOnARefusedOne()
        {
            var service = new RefusingFirstTaskService();
            Parser parser = Samples.Parse(Samples.Newer, service);

            await parser.ProcessTileset(parser.Project.TileLayers[0].Item1);

            // All three tasks still reach the service after the refusal.
            Assert.Equal(3, service.Received.Count);
            // The refused task's 0 is not passed on as a parent, so the second task starts a new
            // chain.
            Assert.Empty(service.Received[1].Dependencies.ParentTaskIds);
            // The third task waits on id 2, returned for the second task.
            Assert.Equal(new[] { 2 }, service.Received[2].Dependencies.ParentTaskIds);
        }

        /// <summary>
        /// Unwraps the MEA parameters from a recorded task; the cast throws if a task carries
        /// another type.
        /// </summary>
        private static MeaProcessingTaskParameters Parameters(QueuedTask task) => (MeaProcessingTaskParameters)task.Task.Parameters;

        /// <summary>
        /// Refuses the first task and accepts the others, numbering them by arrival.
        /// </summary>
        private class RefusingFirstTaskService : IProcessingService
        {
            public List<TaskCreationContract> Received { get; } = new List<TaskCreationContract>();

            public int TryEnqueueTask(TaskCreationContract task, GroupCreationContract group, string queueName)
            {
                Received.Add(task);
                // Returns 0 for the first call and otherwise the arrival count, so the accepted
                // tasks get ids 2 and 3.
                return Received.Count == 1 ? 0 : Received.Count;
            }
        }
    }
}
