/*
 * Parses the newer sample project and checks what the parser builds from it. This covers the
 * project's identity and version, the tile layers that have a SEM.data, each layer's planes and
 * geometry, its acquisition parameters and its energy-level settings. Several checks pin how the
 * used flags of the energy levels filter the level list into derived values. One test covers a
 * layer that takes its levels from another layer while keeping its own flags. Another test checks
 * that only the sample's values matter when the file leaves a setting out.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using Plugin.SEM.Datastructures;
using Plugin.SEM.Datastructures.Enums;
using Plugin.SEM.Infrastructure.Project;
using Plugin.SEM.Interfaces;
using Plugin.SEM.Model.Project;
using ProcessingService.OfflineProcessing.DataStructures;
using ProcessingService.OfflineProcessing.Parsing;
using Xunit;

namespace OfflineProcessing.Tests
{
    /// <summary>
    /// A newer-generation project, MapsProject.xml with SEM.data files.
    /// </summary>
    public class NewerProjectTests
    {
        [Fact]
        public void ParseProject_ReadsTheProjectItsLayersAndTheirSettingsFiles()
        {
            Parser parser = Samples.Parse(Samples.Newer);
            Project project = parser.Project;

            // IsVS2 is asked about the folder itself, separately from the version stored on the
            // project below.
            Assert.True(parser.IsVS2(Samples.Newer));
            Assert.Equal("Newer sample", project.DisplayName);
            Assert.Equal(new Guid("7c9e6679-7425-40de-944b-e07fc1f90ae7"), project.Guid);
            Assert.Equal(VsVersion.Version2, project.VsVersion);
            Assert.IsType<SemProjectSettings>(project.Settings);
            // The layer without a SEM.data is left out; display names keep the last part of the path.
            Assert.Equal(new[] { "Hippocampus", "Thalamus" }, project.TileLayers.Select(x => x.Item1.DisplayName));

            var layer = (OfflineTileLayer)project.TileLayers[0].Item1;
            // Plane keys start at FirstPlaneIndex and run for Planes entries: first index 3 and
            // two planes give keys 3 and 4.
            Assert.Equal(3, layer.FirstPlaneIndex);
            Assert.Equal(2u, layer.Planes);
            Assert.Equal(new[] { 3, 4 }, layer.PlaneInfos.Keys);
            Assert.Equal((2048, 1024), (layer.TilePixelWidth, layer.TilePixelHeight));
            Assert.Equal(0.15, layer.HorizontalOverlap, 10);
            Assert.Equal(PixelFormats.Gray16, layer.PixelFormat);
            // Only acquired tiles are counted; the processing tests turn these three into three
            // tasks.
            Assert.Equal(3, layer.Tiles.Count(t => t.Acquired));

            var parameters = (OfflineSemAcquisitionParameters)project.TileLayers[0].Item2;
            Assert.Equal(4u, parameters.LineIntegration);
            Assert.Equal(2, parameters.OrderInAcquisition);
            // DwellTime is read through the ISemAcquisitionParametersNoExtDep interface, where
            // this layer's file supplies 12.5.
            Assert.Equal(12.5, ((ISemAcquisitionParametersNoExtDep)parameters).DwellTime);
            Rectangle location = parameters.ReducedAreaParameters.Location;
            Assert.True(parameters.ReducedAreaParameters.IsUsed);
            // All four edges are compared as one tuple, so swapping any pair fails the test.
            Assert.Equal((0.2, 0.3, 0.6, 0.7), (location.Left, location.Top, location.Right, location.Bottom));

            var mea = (OfflineSemMeaSettingsCheckable)parameters.MeaSettings;
            Assert.True(mea.IsCustom);
            Assert.Equal(3, mea.NumberOfEnergyLevels);
            // Level 1 is unused, so only levels 0 and 2 count in the derived values below.
            Assert.Equal(new[] { true, false, true }, mea.UsedEnergyPositions);
            // ReferenceEnergyIndex counts over all three levels, while
            // UsedEnergiesReferenceEnergyIndex counts over used levels only: level 2 is the second
            // used level, so its used index is 1.
            Assert.Equal(2, mea.ReferenceEnergyIndex);
            Assert.Equal(1, mea.UsedEnergiesReferenceEnergyIndex);
            // The frames string lists the frame counts of used levels only, joined by a comma and
            // a space; here levels 0 and 2 give "1, 4".
            Assert.Equal("1, 4", mea.NumberOfFramesString);
        }

        [Fact]
        public void ParseProject_ReadsSettingsFilesThatAnotherReaderHoldsOpen()
        {
            // The open handle permits other readers only, so parsing passes only if the parser
            // opens SEM.data for reading with read sharing; asking for write access would fail
            // while this handle is open.
            using (File.Open(Path.Combine(Samples.Newer, "SEM.data"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.IsType<SemProjectSettings>(Samples.Parse(Samples.Newer).Project.Settings);
            }
        }

        [Fact]
        public void ParseProject_KeepsTheDefaultsForValuesTheFileLeavesOut()
        {
            // Only values the sample file omits are asserted, so these numbers are the parser's
            // defaults rather than read data.
            var parameters = (OfflineSemAcquisitionParameters)Samples.Parse(Samples.Newer).Project.TileLayers[0].Item2;

            Assert.True(parameters.IsSelectedForAcquisition);
            Assert.Equal(1u, parameters.ScanInterlacing);
            Assert.Equal(1, ((OfflineVsAcquisitionParameters)parameters.VsAcquisitionParameters).AcquireEveryNthCut);
        }

        [Fact]
        public void ParseProject_GivesAReferencingLayerTheOtherLayersLevelsWithItsOwnFlags()
        {
            var layers = Samples.Parse(Samples.Newer).Project.TileLayers;
            var parameters = layers[1].Item2;
            var mea = (OfflineSemMeaSettingsCheckable)parameters.MeaSettings;

            // IsCustom is false for a layer that takes its levels from another layer, and
            // ReferencedTileLayerGuid points at the first layer.
            Assert.False(mea.IsCustom);
            Assert.Equal(layers[0].Item1.Guid, mea.ReferencedTileLayerGuid);
            // The frame counts 1, 2 and 4 come from the referenced layer, while the used flags
            // below are this layer's own.
            Assert.Equal(new[] { 1, 2, 4 }, mea.EnergyLevels.Select(l => l.NumberOfFrames));
            Assert.Equal(new[] { false, true, true }, mea.UsedEnergyPositions);
            // With levels 1 and 2 used, their frame counts 2 and 4 form the string.
            Assert.Equal("2, 4", mea.NumberOfFramesString);
            Assert.Equal(1, mea.UsedEnergiesReferenceEnergyIndex);
            // The layer's file also holds a value of a type that is not known; it is kept as raw data.
            Assert.Equal(3, parameters.DwellTime);
        }

        [Fact]
        public void IsTheSame_ComparesTheDescriptionsClassNameNameAndTypeOnly()
        {
            // The local factory sets both selection flags from one argument, so the first
            // comparison differs in those flags only.
            OfflineAutofunctionDefinition Definition(string className, string name, string type, bool selected) =>
                new OfflineAutofunctionDefinition
                {
                    AutofunctionDescription = new AutofunctionDescription { ClassName = className, Name = name, Type = type },
                    AlignSelected = selected,
                    OnceSelected = selected,
                };
            var definition = Definition("Focus", "Fine focus", "Focus", true);

            // Differing only in AlignSelected and OnceSelected still counts as the same
            // definition.
            Assert.True(definition.IsTheSame(Definition("Focus", "Fine focus", "Focus", false)));
            // Each of the next three cases changes exactly one of ClassName, Name and Type.
            Assert.False(definition.IsTheSame(Definition("Stigmator", "Fine focus", "Focus", true)));
            Assert.False(definition.IsTheSame(Definition("Focus", "Coarse focus", "Focus", true)));
            Assert.False(definition.IsTheSame(Definition("Focus", "Fine focus", "Contrast", true)));
        }
    }
}
