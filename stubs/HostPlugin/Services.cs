// Stand-in for the host acquisition program's plugin interface: the host services that a plugin
// receives, and the host's tile file naming. Only the members that some code calls are declared.
using System;
using System.Text.RegularExpressions;

namespace Maps.Plugins.Interfaces.Services
{
    public interface IProject
    {
    }

    public interface IApplicationService
    {
    }

    public interface IConfigurationProvider
    {
        string GetTileLayerDataFolder(ITileLayer layer);
    }

    public interface ILayersManagerService
    {
    }

    public interface IApplicationState
    {
    }

    public interface IApplicationStateSequence
    {
    }

    public interface IProgressTracker
    {
    }

    public class ApplicationSequenceEventArgs
    {
    }

    public class LayerEventArgs
    {
    }

    public class TileLayerEventArgs
    {
    }

    public class TileLayerPlaneEventArgs
    {
    }

    public class TileLayerResizedEventArgs
    {
    }

    public class TileLayerChangeEventArgs
    {
    }

    public class ChannelChangeEventArgs
    {
    }

    public class ChannelGroupChangeEventArgs
    {
    }

    public class TileLayerCreationParameters
    {
    }

    public class DataSize
    {
    }

    /// <summary>
    /// Tile file names: "tile_&lt;row&gt;_&lt;column&gt;_p&lt;plane&gt;_c&lt;channel&gt;_t&lt;timeFrame&gt;",
    /// then "_&lt;pluginInfo&gt;" when plugin info is given, then "." and the extension.
    /// </summary>
    public static class FilenameBuilder
    {
        private static readonly Regex tilePattern =
            new Regex(@"^(?<raw>tile_\d+_\d+_p-?\d+_c\d+_t\d+)(_(?<info>[^.]+))?\.(?<ext>[^.]+)$");

        public static string GetTileFilename(int row, int column, int plane, int channel, int timeFrame, string pluginInfo, string extension)
        {
            string info = string.IsNullOrEmpty(pluginInfo) ? string.Empty : "_" + pluginInfo;
            return $"tile_{row}_{column}_p{plane}_c{channel}_t{timeFrame}{info}.{extension}";
        }

        /// <summary>
        /// Throws ArgumentException for a name that the builder did not make.
        /// </summary>
        public static void SplitTileFilename(string filename, out string rawFilename, out string pluginInfo, out string extension)
        {
            Match match = tilePattern.Match(filename ?? string.Empty);
            if (!match.Success)
                throw new ArgumentException($"{filename} is not a tile file name.", nameof(filename));
            rawFilename = match.Groups["raw"].Value;
            pluginInfo = match.Groups["info"].Success ? match.Groups["info"].Value : null;
            extension = match.Groups["ext"].Value;
        }
    }
}
