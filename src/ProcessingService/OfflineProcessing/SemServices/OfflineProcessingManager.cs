/*
 * Sends planner tasks to the processing service and chains them by tag. Each task's tag is built
 * from its tile layer and ProjectInfo. A new task depends on the last task enqueued under the same
 * tag, and its id then becomes the one the next task depends on. Live tracker tasks and tasks with
 * a blank tag are left out of the chain. Suspend and resume do nothing, and the abort, update,
 * clean-up and exclusive-access members throw NotImplementedException.
 */
using Rendario.Applications.Perseus.Plugin.Interfaces.DataStructures;
using Rendario.Applications.Perseus.Plugin.SEM.MEAProcessing;
using Rendario.Applications.Perseus.Plugin.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Maps.Plugins.Interfaces;
using BraroTec.ProcessingService.Service;
using BraroTec.ProcessingService.Service.DataContracts;
using BraroTec.ProcessingService.TaskDefinitions;
using BraroTec.ProcessingService.TaskDefinitions.DataStructures;
using BraroTec.ProcessingService.TaskDefinitions.Enums;

namespace ProcessingService.OfflineProcessing.SemServices
{
    class OfflineProcessingManager : Plugin.SEM.Interfaces.ISemProcessingManager
    {
        private readonly IProcessingService processingService;
        /// <summary>
        /// Maps a tag to the id of the most recently recorded task for it. Only ids of 1 or more
        /// are stored.
        /// </summary>
        private readonly Dictionary<string, int> lastTaskIdsPerTileset = new Dictionary<string, int>();

        public ProjectInfo ProjectInfo { get; set; }

        public OfflineProcessingManager(IProcessingService processingService)
        {
            this.processingService = processingService;
        }

        public Task AbortTasksForTileLayerAsync(ITileLayer tileLayer) => throw new NotImplementedException();

        public Task AbortTasksForTileLayerAsync(ITileLayer tileLayer, Type type) => throw new NotImplementedException();

        /// <summary>
        /// Priority and the access object are not used for chaining; only the priority is passed
        /// on.
        /// </summary>
        public void AddTasksToQueue(ITileLayer tileLayer, List<TaskParameters> newTasks, TaskPriority taskPriority = default(TaskPriority), IDisposable accessObject = null)
        {
            var tileLayerInfo = new TileLayerInfo(tileLayer.Guid, tileLayer.DisplayName);

            // Null entries are skipped, and the list is copied before enqueuing begins.
            foreach (var param in newTasks.Where(x => x != null).ToList())
            {
                var tag = ProcessingManager.CreateTaskInfoTag(tileLayerInfo, ProjectInfo);
                var disp = ProcessingManager.CreateTaskDisplayName(tileLayerInfo, ProjectInfo);
                // Every task goes to the same queue name regardless of layer.
                var queueName = "Maps";
                var command = new TaskCreationContract() { Parameters = param, Priority = taskPriority, Dependencies = GetTaskDependencies(tag, param) };
                var group = new GroupCreationContract() { DisplayName = disp, Tag = tag };

                // Dependencies are computed before this call, so they point at the previous task,
                // not this one.
                var taskId = processingService.TryEnqueueTask(command, group, queueName);
                // Example: the first task under a tag gets id 7 and is recorded. The next task
                // depends on 7, and its id 8 then replaces 7.
                SetParents(tag, taskId, param);
            }
        }

        public void ResumeProcessing()
        { }

        public void SuspendProcessing()
        { }

        public void UpdateTasksForTileLayer(ITileLayer tileLayer, List<string> taskParametersNames, Stack stack) => throw new NotImplementedException();

        public void AddTilesetCleanUpTask(ITileLayer tileLayer, ProcessingParametersHolder paramsHolder, IDisposable accessObject = null) => throw new NotImplementedException();

        public IDisposable GetExclusiveAccess(ITileLayer tileLayer) => throw new NotImplementedException();

        /// <summary>
        /// Returns the dependency list for a new task: empty, or the single last recorded id for
        /// its tag.
        /// </summary>
        private TaskDependencyCreationContract GetTaskDependencies(string tag, BraroTec.ProcessingService.TaskDefinitions.TaskParameters taskParameters)
        {
            // A blank tag has no chain to join.
            if (string.IsNullOrWhiteSpace(tag))
                return new TaskDependencyCreationContract(true, new int[0]);
            // Live tracker tasks never wait on earlier tasks.
            if (taskParameters is LiveTrackerTaskParameters)
                return new TaskDependencyCreationContract(true, new int[0]);
            int previousTaskId = 0;
            // A tag seen for the first time has nothing recorded, so it falls through to no
            // dependencies.
            if (lastTaskIdsPerTileset.TryGetValue(tag, out previousTaskId))
                return new TaskDependencyCreationContract(true, new[] { previousTaskId });
            return new TaskDependencyCreationContract(true, new int[0]);
        }

        private void SetParents(string tag, int lastCreatedTaskId, BraroTec.ProcessingService.TaskDefinitions.TaskParameters taskParameters)
        {
            if (string.IsNullOrWhiteSpace(tag))
                return;
            // An id below 1 is not recorded, so the next task still depends on the last recorded
            // one.
            if (lastCreatedTaskId < 1)
                return;
            // Live tracker tasks are not recorded either, so they never become a dependency for
            // later tasks.
            if (taskParameters is LiveTrackerTaskParameters)
                return;
            lastTaskIdsPerTileset[tag] = lastCreatedTaskId;
        }
    }

}
