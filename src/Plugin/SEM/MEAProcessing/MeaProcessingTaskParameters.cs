using System;
using System.Collections.Generic;
using BraroTec.ProcessingService.TaskDefinitions;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Datastructures.Enums;

namespace Rendario.Applications.Perseus.Plugin.SEM.MEAProcessing
{
    /// <summary>
    /// One tile's multi-energy processing: its images on each plane and the energy settings they
    /// were acquired with.
    /// </summary>
    public class MeaProcessingTaskParameters : TaskParameters
    {
        public Guid TileLayerGuid { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public List<string> InputFiles { get; set; }
        public int NumberOfUsedEnergyLevels { get; set; }
        public int ReferenceEnergyIndex { get; set; }
        public double DwellTime { get; set; }
        /// <summary>
        /// The reduced area's location, or null when the whole tile is acquired.
        /// </summary>
        public Rectangle ReducedArea { get; set; }
        public VsVersion VsVersion { get; set; }
    }

    public class ProcessingParametersHolder
    {
    }

    public class Stack
    {
    }
}
