/*
 * Builds and splits tile file names for offline processing by handing every call to
 * FilenameBuilder, so this class holds no state and adds no rules of its own. The shorter
 * GetTileFilename overload forwards to the longer one with no plugin info. SplitTileFilename
 * breaks a name into its raw name, plugin info and extension and returns them through out
 * parameters.
 */
using Rendario.Applications.Perseus.Base.Interfaces;
using Maps.Plugins.Interfaces.Services;
using System;


namespace ProcessingService.OfflineProcessing.CoreServices
{
    internal class OfflineImageDataService : IImageNameGenerator
    {
        #region IImageNameGenerator Methods

        public string GetImagePath(Guid imageLayerGuid)
        {
            throw new NotImplementedException();
        }

        public string GetTileFilename(int row, int column, int plane, int channel, int timeFrame, string pluginInfo, string extension)
        {
            return FilenameBuilder.GetTileFilename(row, column, plane, channel, timeFrame, pluginInfo, extension);
        }

        /// <summary>
        /// Passes null as pluginInfo, so what FilenameBuilder does with a missing plugin info
        /// decides the name this overload returns.
        /// </summary>
        public string GetTileFilename(int row, int column, int plane, int channel, int timeFrame, string extension)
        {
            return GetTileFilename(row, column, plane, channel, timeFrame, null, extension);
        }

        public string GetTileFilePath(Guid tileLayerGuid, int row, int col, int channel)
        {
            throw new NotImplementedException();
        }

        public void SplitTileFilename(string filename, out string rawFilename, out string pluginInfo, out string extension)
        {
            FilenameBuilder.SplitTileFilename(filename, out rawFilename, out pluginInfo, out extension);
        }
        #endregion
    }
}
