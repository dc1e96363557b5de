/*
 * Holds a parsed project's name, guid, location, format version, settings and tile layers, each
 * layer paired with its SEM acquisition parameters. It serves as both IProject and IProjectInfo
 * for the offline services; layer renaming and holder assignment throw NotImplementedException.
 */
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using Plugin.SEM.Datastructures.Enums;
using Plugin.SEM.Interfaces;
using ProcessingService.OfflineProcessing.DataStructures;
using System;
using System.Collections.Generic;
using Tuple = System.Tuple<Maps.Plugins.Interfaces.ITileLayer, Plugin.SEM.Interfaces.ISemAcquisitionParametersNoExtDep>;

namespace ProcessingService.OfflineProcessing.Parsing
{
    public class Project : IProject, IProjectInfo
    {
        public string DisplayName { get; private set; }
        public Guid Guid { get; private set; }
        /// <summary>
        /// Tuple here is the file's alias for a (tile layer, acquisition parameters) pair. The list
        /// starts empty and is filled by the parsing code.
        /// </summary>
        public List<Tuple> TileLayers { get; private set; }
        public ISemProjectSettings Settings { get; internal set; }
        public string Description { get; set; }
        public string FileSystemLocation { get; set; }
        public VsVersion VsVersion { get; set; }
        /// <summary>
        /// No holder is ever reported.
        /// </summary>
        public IHolderInfo Holder => null;

        public Project(string name, Guid guid, string path, VsVersion vsVersion)
        {
            DisplayName = name;
            Guid = guid;
            FileSystemLocation = path;
            VsVersion = vsVersion;
            TileLayers = new List<Tuple>();
        }

        /// <summary>
        /// Both unsupported members throw whenever they are called.
        /// </summary>
        public void AssignUniqueLayerName(ILayerGroup targetGroup, ILayer newLayer) => throw new NotImplementedException();

        public void SetHolder(Guid holderGuid) => throw new NotImplementedException();
    }
}
