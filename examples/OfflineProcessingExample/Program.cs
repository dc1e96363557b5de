/*
 * Runs the offline planning once for a project folder given as the only argument and prints the
 * results. A Parser backed by an InMemoryProcessingService reads the project, and parser.Project
 * is read only after ParseProject has succeeded. The program then prints each tile layer's
 * summary, plans each layer, and lists the tasks the service holds. It returns 2 for a wrong
 * argument count, 1 when parsing throws, and 0 after the listing.
 */
using System;
using System.Linq;
using BraroTec.ProcessingService.Service;
using Plugin.SEM.Infrastructure;
using ProcessingService.OfflineProcessing.Parsing;
using Rendario.Applications.Perseus.Plugin.SEM.MEAProcessing;

namespace OfflineProcessingExample
{
    /// <summary>
    /// Parses a project folder, plans the processing of each of its tile layers and prints what was
    /// queued with an in-memory processing service.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: OfflineProcessingExample.exe <project folder>");
                return 2;
            }

            var service = new InMemoryProcessingService();
            // The options are left at their defaults, so VsVersion is Version1, the enum's zero
            // value.
            var parser = new Parser(service) { Options = new ProcessingOptions() };
            try
            {
                parser.ParseProject(args[0]);
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: {e.Message}");
                return 1;
            }

            Project project = parser.Project;
            Console.WriteLine($"project {project.DisplayName} {project.Guid} ({project.VsVersion})");
            // Each entry pairs a layer (Item1) with its acquisition parameters (Item2), which
            // supply the MEA settings and dwell time.
            foreach (var (layer, parameters) in project.TileLayers.Select(x => (x.Item1, x.Item2)))
            {
                var mea = parameters.MeaSettings;
                Console.WriteLine($"  layer {layer.DisplayName}: {layer.Rows} x {layer.Columns} tiles, {layer.Planes} planes, "
                    + $"{layer.Tiles.Count(t => t.Acquired)} acquired, {mea.NumberOfUsedEnergyLevels} used energy levels, "
                    + $"reference energy {mea.UsedEnergiesReferenceEnergyIndex}, dwell time {parameters.DwellTime}");
            }

            // Wait blocks until each layer is planned before the next one starts, so every task is
            // in the service before the listing below.
            foreach (var layer in project.TileLayers.Select(x => x.Item1))
                parser.ProcessTileset(layer).Wait();

            foreach (QueuedTask task in service.Tasks)
            {
                // The cast throws InvalidCastException for any queued task whose parameters are of
                // another type.
                var parameters = (MeaProcessingTaskParameters)task.Task.Parameters;
                Console.WriteLine($"task {task.Id} queue {task.QueueName} group '{task.Group.DisplayName}' tag {task.Group.Tag} "
                    + $"depends on [{string.Join(", ", task.Task.Dependencies.ParentTaskIds)}] tile row {parameters.Row} column {parameters.Column}");
                foreach (string file in parameters.InputFiles)
                    Console.WriteLine($"    {file}");
            }
            return 0;
        }
    }
}
