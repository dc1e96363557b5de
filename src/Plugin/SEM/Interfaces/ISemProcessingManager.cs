/*
 * Contracts through which the planner queues tasks and obtains a layer's parameters, plus
 * member-less settings interfaces. ProcessingPlannerService calls SuspendProcessing,
 * AddTasksToQueue and ResumeProcessing in that order, resuming in a finally block. It treats a
 * null result from GetTilesetParameters as an error.
 */
using System;
using System.Collections.Generic;
using BraroTec.ProcessingService.TaskDefinitions;
using BraroTec.ProcessingService.TaskDefinitions.Enums;
using Maps.Plugins.Interfaces;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// Queues the SEM plugin's processing tasks.
    /// </summary>
    public interface ISemProcessingManager
    {
        void AddTasksToQueue(ITileLayer tileLayer, List<TaskParameters> newTasks, TaskPriority taskPriority = default(TaskPriority), IDisposable accessObject = null);
        void SuspendProcessing();
        void ResumeProcessing();
    }

    public interface IProcessingHelperNoExtDep
    {
        ISemAcquisitionParametersNoExtDep GetTilesetParameters(ITileLayer tileLayer);
    }

    public interface ISemProjectSettings
    {
    }

    public interface ISemSettingsServiceNoExtDep
    {
    }

    public interface ISemAppSettingsNoExtDep
    {
    }
}
