/*
 * Reads a 3.x project's MapsProject.xml. It locates LayerGroups and registers the local namespaces
 * of each Layers element below it. It then stores each TileLayer-typed anyType element that has a
 * Guid child in navigators, keyed by that Guid. The project's display name and guid are read last,
 * as direct children of the node Init leaves current.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Xml.XPath;

namespace ProcessingService.OfflineProcessing.Parsing
{
    class Maps3xProjectParser : MapsProjectParser
    {
        private const string MapsProjectFilename = "MapsProject.xml";

        public void Parse(string pathToProject)
        {
            Init(Path.Combine(pathToProject, MapsProjectFilename));
            // A file without LayerGroups fails with an XmlException naming the missing element and
            // the project path.
            var layerGroupsNode = currentNode.SelectSingleNode("//" + ProjectParser.DefaultNs + ":" + "LayerGroups", namespaceManager);
            if (layerGroupsNode == null)
                throw new XmlException(FormatXmlExceptionMessage("<LayerGroups>", projectPath));
            var layerNodes = layerGroupsNode.Select(".//" + ProjectParser.DefaultNs + ":" + "Layers", namespaceManager);
            if (layerNodes == null)
                throw new XmlException(FormatXmlExceptionMessage("<Layers>", projectPath));
            // Registering these namespaces has to happen before the tile search below, whose
            // prefixes depend on them.
            foreach (var layerNode in layerNodes)
            {
                var node = layerNode as XPathNavigator;
                ProjectParser.AddNamespaces(ref namespaceManager, node, XmlNamespaceScope.Local);
            }
            var tiles = layerGroupsNode.SelectAcrossNamespaces("//NS:anyType[@i:type='TileLayer']", namespaceManager, XmlNamespaceScope.Local);
            foreach (var item in tiles)
            {
                XPathNavigator node = item as XPathNavigator;
                // Tile elements without a Guid child are skipped instead of failing the parse.
                var guidNode = node != null ? node.SelectSingleNode("./" + ProjectParser.DefaultNs + ":Guid", namespaceManager) : null;
                if (guidNode != null)
                    navigators.Add(new Guid(guidNode.Value), node);
            }
            // If displayName or guid is missing, SelectSingleNode gives null and reading Value
            // throws NullReferenceException.
            var displayNameNode = currentNode.SelectSingleNode("./" + ProjectParser.DefaultNs + ":" + "displayName", namespaceManager);
            ProjectName = displayNameNode.Value;
            var projectGuidNode = currentNode.SelectSingleNode("./" + ProjectParser.DefaultNs + ":" + "guid", namespaceManager);
            ProjectGuid = new Guid(projectGuidNode.Value);
        }
    }
}
