/*
 * Holds the per-layer reads shared by the 2.x and 3.x parsers. A derived Parse fills navigators
 * with one XPath node per tile layer, and SetCurrentLayer picks one of them. GetPlaneInfos,
 * GetTiles and GetScanResolution then read a named child element of that layer's node through the
 * namespaceManager inherited from ProjectParser. Two of those reads retry with a second namespace
 * prefix when the first attempt throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Rendario.Applications.Perseus.Plugin.Interfaces.DataStructures;
using Maps.Plugins.Interfaces;
using Maps.Plugins.DataTypes;
using ProcessingService.OfflineProcessing.DataStructures;
using System.IO;

namespace ProcessingService.OfflineProcessing.Parsing
{
    class MapsProjectParser : ProjectParser
    {
        /// <summary>
        /// Exposes the live key collection, so it reflects every layer added to navigators.
        /// </summary>
        public IEnumerable<Guid> TileLayers => navigators.Keys;
        public string ProjectName { get; protected set; }
        public Guid ProjectGuid { get; protected set; }

        protected Dictionary<Guid, XPathNavigator> navigators = new Dictionary<Guid, XPathNavigator>();
        
        /// <summary>
        /// Guid.Empty is refused even if present. Any refused guid throws and leaves the previous
        /// current layer in place.
        /// </summary>
        public void SetCurrentLayer(Guid guid)
        {
            if (guid != Guid.Empty && navigators.ContainsKey(guid))
            {
                currentNode = navigators[guid];
                currentId = guid;
            }
            else
            {
                throw new ArgumentException($"specified guid {guid} is not present in projectName tile layers.");
            }
        }

        /// <summary>
        /// Reads a serialized dictionary of Key/Value pairs under the named child of the current
        /// layer. A z:Size of zero or less returns an empty result, and a missing Size attribute
        /// makes int.Parse throw on the empty string.
        /// </summary>
        public Dictionary<int, IPlaneInfo> GetPlaneInfos(string name)
        {
            var planesInfos = new Dictionary<int, IPlaneInfo>();
            var node = GetNode(this.currentNode, "./" + DefaultNs + ":" + name, namespaceManager);
            if (int.Parse(node.GetAttribute("Size", namespaceManager.LookupNamespace("z"))) > 0)
            {
                List<XPathNavigator> keyNodes, valueNodes;
                // When the search with the "a" namespace throws, the same search is repeated with
                // "d4p1".
                try
                {
                    keyNodes = node.SelectDescendants("Key", namespaceManager.LookupNamespace("a"), false).Cast<XPathNavigator>().ToList();
                    valueNodes = node.SelectDescendants("Value", namespaceManager.LookupNamespace("a"), false).Cast<XPathNavigator>().ToList();
                }
                catch (Exception)
                {
                    keyNodes = node.SelectDescendants("Key", namespaceManager.LookupNamespace("d4p1"), false).Cast<XPathNavigator>().ToList();
                    valueNodes = node.SelectDescendants("Value", namespaceManager.LookupNamespace("d4p1"), false).Cast<XPathNavigator>().ToList();
                }
                // Keys and values are paired by position, so 3 keys with 2 values is rejected
                // rather than mismatched.
                if (keyNodes.Count != valueNodes.Count)
                    throw new InvalidDataException("cannot parse plane infos");
                for (int i = 0; i < keyNodes.Count; i++)
                {
                    // Key text must be an integer. Depth is parsed with the thread's culture, so
                    // "0.5" reads as 0.5 only under a culture with '.' as decimal separator, such
                    // as the invariant one CultureBlock sets.
                    var planeId = int.Parse(keyNodes[i].Value);
                    var depth = GetNode(valueNodes[i], "./" + DefaultNs + ":" + "Depth", namespaceManager).Value;
                    var label = GetNode(valueNodes[i], "./" + DefaultNs + ":" + "Label", namespaceManager).Value;
                    IPlaneInfo planeInfo = new OfflinePlaneInfo();
                    // The parsed double is wrapped in a LengthValue without any unit conversion
                    // here.
                    planeInfo.PlaneDepth= new LengthValue(double.Parse(depth));
                    planeInfo.Label = label;
                    // A plane id that appears twice makes Add throw.
                    planesInfos.Add(planeId, planeInfo);
                }
            }
            return planesInfos;
        }
        
        /// <summary>
        /// Turns each TileData child of the named element into an OfflineTile carrying its row,
        /// column and acquired/queued/in-progress flags.
        /// </summary>
        public ITiles GetTiles(string name)
        {
            var node = GetNode(this.currentNode, "./" + DefaultNs + ":" + name, namespaceManager);
            // Only TileData elements in the same namespace as the named element are matched.
            var tileDataNodes = node.SelectChildren("TileData", node.NamespaceURI);
            var tiles = new OfflineProcessing.CoreServices.OfflineTiles();

            foreach (XPathNavigator tileDataNode in tileDataNodes)
            {
                var t = new OfflineProcessing.CoreServices.OfflineTile()
                {
                    Acquired = GetValue<bool>("acquired", tileDataNode),
                    Row = GetValue<int>("row", tileDataNode),
                    Column = GetValue<int>("column", tileDataNode),
                    Queued = GetValue<bool>("queued", tileDataNode),
                    InProgress = GetValue<bool>("inProgress", tileDataNode)
                };
                tiles.Add(t);
            }
            return tiles;
        }

        /// <summary>
        /// Returns width and height of the named element as (width, height).
        /// </summary>
        internal Tuple<int, int> GetScanResolution(string name)
        {
            var node = GetNode(this.currentNode, "./" + DefaultNs + ":" + name, namespaceManager);
            // The element's own namespace declarations are registered first, so the d6p1 or b
            // prefix can resolve.
            ProjectParser.AddNamespaces(ref namespaceManager, node, XmlNamespaceScope.Local);
            // Any exception from the d6p1 read switches to the b prefix. A failure there
            // propagates to the caller.
            try
            {
                var width = GetValue<int>("width", node, "d6p1");
                var height = GetValue<int>("height", node, "d6p1");
                return Tuple.Create(width, height);
            }
            catch
            {
                var width = GetValue<int>("width", node, "b");
                var height = GetValue<int>("height", node, "b");
                return Tuple.Create(width, height);
            }
        }
    }
}
