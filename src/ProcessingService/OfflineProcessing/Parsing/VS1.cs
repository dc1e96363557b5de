/*
 * Builds an in-memory Project from the Version1 project layout. A Maps2xProjectParser reads the
 * project XML for the name, Guid and tile layer list. Each layer is then assembled from its core
 * XML part and a per-layer VSTileSet.xml under PluginData. The plugin folder name depends on the
 * version, which SetProjectVersion derives from which folder exists on disk, so it runs before any
 * layer is parsed. A layer whose parsing throws is dropped, and the project is rejected only when
 * no layer remains; project settings are not read from disk but created fresh.
 */
using Rendario.Applications.Perseus.Plugin.SEM.Manager;
using Rendario.Applications.Perseus.Plugin.SEM.Plugin.AcquisitionSettings;

using Maps.Common.Extensions;
using Maps.Plugins.Interfaces;

using Plugin.SEM.Datastructures.Enums;
using Plugin.SEM.Infrastructure.Project;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;

using ProcessingService.OfflineProcessing.DataStructures;

using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.XPath;

namespace ProcessingService.OfflineProcessing.Parsing
{
    internal static class VS1
    {
        private const string VS1FolderOld = "96fa2bdf-b937-4a38-93c2-1b7edb1eeb22";
        private const string VS1Folder = "VS";
        private const string VS1ProjectFilename = "VolumeScopeProject.xml";
        private const string VS1TilesetSettingsFilename = "VSTileSet.xml";
        private const string VS1AcquiredFolder = "Acquired";
        private const string PluginData = "PluginData";
        public static Project ParseMaps2Project(string path)
        {
            Project project = ParseProject(path);

            // Layers that failed were skipped in ParseProject, so an empty list means none of them
            // could be read.
            if (project.TileLayers.Any() == false)
            {
                throw new Exception($"Project {project.DisplayName} doesn't contain any valid tilesets.");
            }

            project.Settings = new SemProjectSettings();
            return project;
        }

        private static Project ParseProject(string pathToProject)
        {
            var parser = new Maps2xProjectParser();
            parser.Parse(pathToProject);
            // The version given here is provisional; SetProjectVersion replaces it on the next
            // line.
            var project = new Project(parser.ProjectName, parser.ProjectGuid, pathToProject, VsVersion.Version1);
            SetProjectVersion(project);

            foreach (var layerGuid in parser.TileLayers)
            {
                try
                {
                    // An exception from any step below lands in the catch, so the layer is skipped
                    // without being added.
                    var offlineTileLayer = ParseCorePart(parser, layerGuid);
                    ISemAcquisitionParametersNoExtDep offlinePluginTileLayer = ParsePluginPart(pathToProject, offlineTileLayer, project.VsVersion);

                    // For backward compatibility, if source and raw elemental planes don't exist then add them.
                    if (offlineTileLayer.PlaneInfos.Any())
                    {
                        // Example: 3 plane infos keyed 0 to 2 with 4 used energy levels gives 3 *
                        // 3 = 9 new entries, keyed 3 to 11 and labelled "3" to "11".
                        int rawElementalEnergiesCount = offlineTileLayer.PlaneInfos.Count * (offlinePluginTileLayer.MeaSettings.NumberOfUsedEnergyLevels - 1);
                        // Keys start after the largest existing key, so existing entries are kept
                        // and Add never meets a duplicate; with zero used energy levels the count
                        // is negative, Enumerable.Range throws and the layer is dropped.
                        foreach (int i in Enumerable.Range(offlineTileLayer.PlaneInfos.Keys.Max() + 1, rawElementalEnergiesCount))
                        {
                            offlineTileLayer.PlaneInfos.Add(i, new OfflinePlaneInfo() { Label = i.ToString() });
                        }
                    }
                    // Called after padding, so it receives the extended plane list.
                    ProcessingHelpers.FixPlaneInfos(offlineTileLayer, offlinePluginTileLayer);

                    project.TileLayers.Add(Tuple.Create(
                        offlineTileLayer as ITileLayer,
                        offlinePluginTileLayer));
                }
                catch (Exception)
                {
                    // continue with the next tile layer
                }
            }

            return project;
        }

        private static OfflineTileLayer ParseCorePart(Maps2xProjectParser parser, Guid layerGuid)
        {
            OfflineTileLayer tileLayer = new OfflineTileLayer(layerGuid);

            // The GetValue calls below read relative to the parser's current node, so the layer is
            // selected before any of them.
            parser.SetCurrentLayer(layerGuid);
            tileLayer.DisplayName = parser.GetTileLayerName();
            tileLayer.Rows = parser.GetValue<uint>("rows");
            tileLayer.Columns = parser.GetValue<uint>("columns");
            tileLayer.Planes = parser.GetValue<uint>("planes");
            // This layout stores no first-plane field, so indexing starts at zero.
            tileLayer.FirstPlaneIndex = 0;
            // Overlaps are stored as whole percentages; 25 becomes 0.25.
            tileLayer.HorizontalOverlap = parser.GetValue<int>("overlapHorizontal") / 100.0;
            tileLayer.VerticalOverlap = parser.GetValue<int>("overlapVertical") / 100.0;
            // tileHfw is read as a plain number of meters and wrapped in a Length before
            // conversion.
            tileLayer.TileHfw = new Rendario.Applications.Perseus.Base.Types.Length(
                                    parser.GetValue<double>("tileHfw"),
                                    Rendario.Applications.Perseus.Base.Types.Length.LengthUnit.Meter)
                                    .ToPluginType();
            tileLayer.Tiles = parser.GetTiles("tilesForSerialization");
            Tuple<int, int> scanResolution = parser.GetScanResolution("scanResolution");
            tileLayer.SetScanResolution(scanResolution.Item1, scanResolution.Item2);

            string pixelFormatString = parser.GetValue<string>("pixelFormatString");
            // A missing element also lands here, because GetValue<string> returns null instead of
            // throwing.
            if (String.IsNullOrWhiteSpace(pixelFormatString))
            {
                tileLayer.PixelFormat = PixelFormats.Gray8;
            }
            else
            {
                PixelFormatConverter pfc = new PixelFormatConverter();
                // The string is a WPF pixel format name such as Bgr32; an unknown name throws,
                // which drops the layer.
                tileLayer.PixelFormat = (PixelFormat)pfc.ConvertFromString(pixelFormatString);
            }

            tileLayer.PlaneInfos = parser.GetPlaneInfos("planeInfos");


            return tileLayer;
        }

        private static ISemAcquisitionParametersNoExtDep ParsePluginPart(string pathToProject, ITileLayer tileLayer, VsVersion vsVersion)
        {
            // Version1 keeps tileset data under PluginData/<old folder>/<layer Guid> and
            // Version1Dot2 under PluginData/VS/<layer Guid>; the parser then opens VSTileSet.xml
            // inside that folder.
            string path = Path.Combine(pathToProject, PluginData, VS1FolderOld, tileLayer.Guid.ToString());
            if (vsVersion == VsVersion.Version1Dot2)
            {
                path = Path.Combine(pathToProject, PluginData, VS1Folder, tileLayer.Guid.ToString());
            }


            VS1xProjectParser parser = new VS1xProjectParser();
            parser.Parse(path);

            // For every layer of this layout, the acquisition and job types are fixed rather than
            // read from the file.
            var acquisitionParameters = new OfflineSemAcquisitionParameters()
            {
                AcquisitionType = Plugin.SEM.Interfaces.Enums.AcquisitionType.VariablePressureGun,
                CurrentJobType = Plugin.SEM.Interfaces.Enums.JobType.OpenReducedAreaConfiguration,
            };

            // Load ReducedAreaAcquisitionSettings
            var reducedAreaSettings = parser.GetNode("ReducedAreaSettings");
            // These calls use the VS1xProjectParser overrides, whose // queries read the first
            // element of each name anywhere in VSTileSet.xml.
            acquisitionParameters.ReducedAreaParameters.IsUsed = parser.GetValue<bool>("Use", reducedAreaSettings);
            double left = parser.GetValue<double>("Left", reducedAreaSettings);
            double right = parser.GetValue<double>("Right", reducedAreaSettings);
            double top = parser.GetValue<double>("Top", reducedAreaSettings);
            double bottom = parser.GetValue<double>("Bottom", reducedAreaSettings);
            // Set takes left, top, right, bottom, which is not the order in which the values were
            // read.
            acquisitionParameters.ReducedAreaParameters.Location.Set(left, top, right, bottom);

            // Equals the number of EnergyLevel elements in the file; each level is then flagged as
            // used.
            acquisitionParameters.MeaSettings.NumberOfEnergyLevels = parser.GetEnergyLevelsCount();
            // In VS v1 all energy levels were used.
            for (int i = 0; i < acquisitionParameters.MeaSettings.NumberOfEnergyLevels; i++)
            {
                acquisitionParameters.MeaSettings.SetMeaEnergyUseFlag(i, true);
            }

            // In Vs v1 the Reference energy was set while being set up, so in this version we set it to the value parsed from the file.
            acquisitionParameters.MeaSettings.ReferenceEnergyIndex = parser.GetValue<int>("ReferenceEnergyLevelIndex");

            return acquisitionParameters;
        }

        private static void SetProjectVersion(Project project)
        {
            string v1FolderOld = Path.Combine(project.FileSystemLocation, PluginData, VS1FolderOld);

            // The old folder's presence is the only sign of Version1; any other state, including a
            // missing PluginData folder, counts as Version1Dot2.
            if (Directory.Exists(v1FolderOld))
            {
                project.VsVersion = VsVersion.Version1;
            }
            else
            {
                project.VsVersion = VsVersion.Version1Dot2;
            }
        }
    }
}
