using System.Collections.Generic;
using System.Linq;
using Plugin.SEM.Interfaces;

namespace Plugin.SEM.TilesetSettings
{
    public static class TilesetHelpers
    {
        /// <summary>
        /// The levels' frame counts in order, for example "1, 2, 4".
        /// </summary>
        public static string GenerateNumberOfFramesStringFromEnergyLevels(IEnumerable<ISemMeaEnergyLevelNoExtDep> energyLevels)
        {
            return string.Join(", ", energyLevels.Select(level => level.NumberOfFrames));
        }
    }
}
