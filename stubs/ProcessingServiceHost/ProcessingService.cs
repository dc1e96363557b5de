// Stand-in for the processing service, the server that runs the queued tasks: its task contracts
// and, for the example and the tests, a small working in-memory queue.
using System.Collections.Generic;
using System.Linq;
using BraroTec.ProcessingService.Service.DataContracts;
using BraroTec.ProcessingService.TaskDefinitions;
using BraroTec.ProcessingService.TaskDefinitions.Enums;

namespace BraroTec.ProcessingService.TaskDefinitions
{
    public abstract class TaskParameters
    {
    }
}

namespace BraroTec.ProcessingService.TaskDefinitions.DataStructures
{
    public class LiveTrackerTaskParameters : TaskParameters
    {
    }
}

namespace BraroTec.ProcessingService.TaskDefinitions.Enums
{
    public enum TaskPriority
    {
        Normal,
    }
}

namespace BraroTec.ProcessingService.Service.DataContracts
{
    public class TaskCreationContract
    {
        public TaskParameters Parameters { get; set; }
        public TaskPriority Priority { get; set; }
        public TaskDependencyCreationContract Dependencies { get; set; }
    }

    public class GroupCreationContract
    {
        public string DisplayName { get; set; }
        public string Tag { get; set; }
    }

    public class TaskDependencyCreationContract
    {
        public TaskDependencyCreationContract(bool waitForAll, int[] parentTaskIds)
        {
            WaitForAll = waitForAll;
            ParentTaskIds = parentTaskIds;
        }

        public bool WaitForAll { get; }
        public int[] ParentTaskIds { get; }
    }
}

namespace BraroTec.ProcessingService.Service
{
    public interface IProcessingService
    {
        /// <summary>
        /// Returns the new task's id, or 0 when the task is refused.
        /// </summary>
        int TryEnqueueTask(TaskCreationContract task, GroupCreationContract group, string queueName);
    }

    public class QueuedTask
    {
        public int Id { get; set; }
        public string QueueName { get; set; }
        public GroupCreationContract Group { get; set; }
        public TaskCreationContract Task { get; set; }
    }

    /// <summary>
    /// Keeps the queued tasks in order, with ids from 1; a task that depends on an id it does not
    /// hold is refused.
    /// </summary>
    public class InMemoryProcessingService : IProcessingService
    {
        private readonly List<QueuedTask> tasks = new List<QueuedTask>();

        public IReadOnlyList<QueuedTask> Tasks => tasks;

        public int TryEnqueueTask(TaskCreationContract task, GroupCreationContract group, string queueName)
        {
            int[] parents = task.Dependencies?.ParentTaskIds ?? new int[0];
            if (parents.Any(id => tasks.All(t => t.Id != id)))
                return 0;
            var queued = new QueuedTask { Id = tasks.Count + 1, QueueName = queueName, Group = group, Task = task };
            tasks.Add(queued);
            return queued.Id;
        }
    }
}
