/*
 * Parses the older sample project, where each layer keeps its data in a VSTileSet.xml. The first
 * test checks the project, its two readable layers, their tiles, planes and acquisition
 * parameters. Other tests alter a copy of the sample to reach other paths: renaming the plugin
 * folder selects version 1, and deleting it leaves no readable layer, which must throw an error
 * naming the project. One test parses under a culture that writes decimals with a comma. It checks
 * that numbers come out the same and that the culture is unchanged afterwards. Another test lowers
 * the energy-level count after parsing to see how the reference level is dropped.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Maps.Plugins.Interfaces;
using Plugin.SEM.Datastructures.Enums;
using Plugin.SEM.Model.Project;
using ProcessingService.OfflineProcessing.DataStructures;
using ProcessingService.OfflineProcessing.Parsing;
using Xunit;

namespace OfflineProcessing.Tests
{
    /// <summary>
    /// An older-generation project, MapsProject.xml with a VSTileSet.xml per layer.
    /// </summary>
    public class OlderProjectTests
    {
        [Fact]
        public void ParseProject_ReadsTheProjectItsLayersAndTheirPluginData()
        {
            Parser parser = Samples.Parse(Samples.Older);
            Project project = parser.Project;

            // IsVS2 is false here, the opposite of the newer sample.
            Assert.False(parser.IsVS2(Samples.Older));
            Assert.Equal("Older sample", project.DisplayName);
            Assert.Equal(new Guid("3b0d7c0e-6a51-4f0e-9a6e-2f1c5e8d9a01"), project.Guid);
            Assert.Equal(VsVersion.Version1Dot2, project.VsVersion);
            // The detected version is set on parser.Options as well as on the project.
            Assert.Equal(VsVersion.Version1Dot2, parser.Options.VsVersion);
            Assert.NotNull(project.Settings);
            // The layer without a VSTileSet.xml and the image layer are left out.
            Assert.Equal(new[] { "Cortex", "Striatum" }, project.TileLayers.Select(x => x.Item1.DisplayName));

            var cortex = (OfflineTileLayer)project.TileLayers[0].Item1;
            Assert.Equal(new Guid("1a2b3c4d-0000-4000-8000-000000000001"), cortex.Guid);
            Assert.Equal(2u, cortex.Rows);
            Assert.Equal(2u, cortex.Columns);
            Assert.Equal(0.15, cortex.HorizontalOverlap, 10);
            Assert.Equal(0.10, cortex.VerticalOverlap, 10);
            // TileHfw is compared to ten decimal places.
            Assert.Equal(0.00012, cortex.TileHfw.Value, 10);
            Assert.Equal(1024, cortex.TilePixelWidth);
            Assert.Equal(768, cortex.TilePixelHeight);
            Assert.Equal(PixelFormats.Gray16, cortex.PixelFormat);
            // Count() enumerates all four tiles of the 2 by 2 grid, acquired or not, unlike the
            // newer sample's count of acquired tiles.
            Assert.Equal(4, cortex.Tiles.Count());
            // The indexer's first argument matches Column and its second matches Row: [0, 1]
            // yields Row 1, Column 0.
            ITile notAcquired = cortex.Tiles[0, 1];
            // A tile that was not acquired still reads as queued and in progress.
            Assert.Equal((1, 0, false, true, true), (notAcquired.Row, notAcquired.Column, notAcquired.Acquired, notAcquired.Queued, notAcquired.InProgress));
            Assert.True(cortex.Tiles[1, 1].Acquired);
            // An index outside the 2 by 2 grid gives null rather than throwing.
            Assert.Null(cortex.Tiles[2, 0]);
            // One plane info in the file, padded by one plane for each used energy level after the
            // first (three levels), and the plane count covers them.
            Assert.Equal(new[] { 0, 1, 2 }, cortex.PlaneInfos.Keys.OrderBy(k => k));
            Assert.Equal("Surface", cortex.PlaneInfos[0].Label);
            // The padded plane 2 carries the label "2", while plane 0 keeps the file's "Surface".
            Assert.Equal("2", cortex.PlaneInfos[2].Label);
            // Planes counts the file's one plane plus the two padded ones: 1 + (3 - 1) = 3.
            Assert.Equal(3u, cortex.Planes);

            var striatum = (OfflineTileLayer)project.TileLayers[1].Item1;
            Assert.Equal(512, striatum.TilePixelWidth);
            Assert.Equal(PixelFormats.Gray8, striatum.PixelFormat);
            Assert.Equal(1.5E-07, striatum.PlaneInfos[1].PlaneDepth.Value, 15);
            // In this layer the plane count equals its four plane infos.
            Assert.Equal(4, striatum.PlaneInfos.Count);
            Assert.Equal(4u, striatum.Planes);

            var parameters = (OfflineSemAcquisitionParameters)project.TileLayers[0].Item2;
            Assert.True(parameters.ReducedAreaParameters.IsUsed);
            var location = parameters.ReducedAreaParameters.Location;
            Assert.Equal((0.1, 0.25, 0.9, 0.75), (location.Left, location.Top, location.Right, location.Bottom));
            var mea = (OfflineSemMeaSettingsCheckable)parameters.MeaSettings;
            Assert.Equal(3, mea.NumberOfEnergyLevels);
            // All three levels are used, so the frames string below has one entry per level.
            Assert.Equal(new[] { true, true, true }, mea.UsedEnergyPositions);
            Assert.Equal(1, mea.ReferenceEnergyIndex);
            Assert.Equal("1, 1, 1", mea.NumberOfFramesString);
            // The second layer leaves the reduced area off.
            Assert.False(project.TileLayers[1].Item2.ReducedAreaParameters.IsUsed);
        }

        [Fact]
        public void FewerEnergyLevels_DropAReferenceIndexThatNoLongerFits()
        {
            var mea = (OfflineSemMeaSettingsCheckable)Samples.Parse(Samples.Older).Project.TileLayers[0].Item2.MeaSettings;

            // With one level only index 0 exists, so the reference index 1 read from the file no
            // longer fits.
            mea.NumberOfEnergyLevels = 1;

            // The reference level becomes null, and the used-levels index falls back to -1 instead
            // of pointing past the end.
            Assert.Null(mea.ReferenceEnergyLevel);
            Assert.Equal(-1, mea.UsedEnergiesReferenceEnergyIndex);
        }

        [Fact]
        public void ParseProject_ReadsVersion1FromTheOlderPluginFolder()
        {
            // The test alters the returned folder rather than Samples.Older, which the other tests
            // read.
            string folder = Samples.Copy(Samples.Older);
            // Moving PluginData/VS to a folder with this GUID name makes the parser read the
            // layers as version 1, and both layers are still found.
            Directory.Move(Path.Combine(folder, "PluginData", "VS"), Path.Combine(folder, "PluginData", "96fa2bdf-b937-4a38-93c2-1b7edb1eeb22"));

            Project project = Samples.Parse(folder).Project;

            Assert.Equal(VsVersion.Version1, project.VsVersion);
            Assert.Equal(2, project.TileLayers.Count);
        }

        [Fact]
        public void ParseProject_ReadsNumbersTheSameUnderACommaDecimalCultureAndRestoresIt()
        {
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal mark, so parsing with the current culture would
            // misread values such as 0.00012.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Project project = Samples.Parse(Samples.Older).Project;

                // The culture must be unchanged after parsing, so any culture the parser sets must
                // not be left behind.
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal(1.5E-07, project.TileLayers[1].Item1.PlaneInfos[1].PlaneDepth.Value, 15);
                Assert.Equal(0.00012, ((OfflineTileLayer)project.TileLayers[0].Item1).TileHfw.Value, 10);
            }
            finally
            {
                // It is restored in finally, so a failed assertion does not leave the thread's
                // culture changed for later tests.
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void ParseProject_ThrowsNamingTheProjectWhenNoTileLayerCanBeRead()
        {
            string folder = Samples.Copy(Samples.Older);
            // Deleting PluginData recursively removes every layer's data, so no tile layer can be
            // read.
            Directory.Delete(Path.Combine(folder, "PluginData"), true);

            Exception error = Assert.ThrowsAny<Exception>(() => Samples.Parse(folder));

            Assert.Contains("Older sample", error.Message);
        }
    }
}
