using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Maps.Plugins.Interfaces;

namespace ProcessingService.OfflineProcessing.CoreServices
{
    /// <summary>
    /// Flat list of tiles with a lookup by position. Adding a tile does not check for a duplicate
    /// column and row.
    /// </summary>
    internal class OfflineTiles : ITiles
    {
        #region Member Variables

        /// <summary>
        /// List of all tiles associated with the layer.
        /// </summary>
        List<ITile> tiles;
        #endregion


        #region Other Methods

        /// <summary>
        /// Returns a tile at the specified column and row, or null if no such
        /// tile exists.
        /// </summary>
        /// <param name="column">The column of the desired Tile.</param>
        /// <param name="row">The row of the desired Tile.</param>
        /// <returns> The desired Tile on success;
        ///           otherwise null.</returns>
        public ITile this[int column, int row]
        {
            get
            {
                return tiles.FirstOrDefault(x => (x.Row == row && x.Column == column));
            }
        }
        #endregion

        #region IEnumerable<> members

        /// <summary>
        /// Starts empty, so the indexer returns null and enumeration yields nothing until tiles are
        /// added.
        /// </summary>
        public OfflineTiles()
        {
            tiles = new List<ITile>();
        }

        public void Add(ITile tile)
        {
            tiles.Add(tile);
        }

        /// <summary>
        /// Returns an enumerator of the collection of all tiles.
        /// </summary>
        public IEnumerator<ITile> GetEnumerator()
        {
            // This is the live list enumerator, so calling Add while enumerating throws
            // InvalidOperationException.
            return tiles.GetEnumerator();
        }

        /// <summary>
        /// Returns a non-generic enumerator of the collection of all tiles.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
