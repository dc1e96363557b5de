/*
 * Reads a 2.x project's MapsProject.xml into the shared parser state. It takes the project's
 * display name and guid from the PerseusProject root. It then stores every element under a
 * LayerGroup's Layers whose i:type attribute is TileLayer in navigators, keyed by that layer's
 * Guid. Parse ends with no current layer, so SetCurrentLayer has to be called before
 * GetTileLayerName or any of the inherited per-layer reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;
using Maps.Plugins.DataTypes;
using Maps.Plugins.Interfaces;
using Maps.Plugins.Interfaces.Services;
using ProcessingService.OfflineProcessing.CoreServices;
using ProcessingService.OfflineProcessing.DataStructures;

namespace ProcessingService.OfflineProcessing.Parsing
{
    class Maps2xProjectParser : MapsProjectParser
    {
        private const string MapsProjectFilename = "MapsProject.xml";
        private const string VS1FolderOld = "96fa2bdf-b937-4a38-93c2-1b7edb1eeb22";
        private const string VS1Folder = "VS";
        private const string VS1ProjectFilename = "VolumeScopeProject.xml";
        private const string VS1AcquiredFolder = "Acquired";
        private const string PluginData = "PluginData";

        public void Parse(string pathToProject)
        {
            Init(Path.Combine(pathToProject, MapsProjectFilename));
            // Both paths are absolute from the document root, so they do not depend on where Init
            // leaves currentNode.
            ProjectName = currentNode.SelectSingleNode("/" + ProjectParser.DefaultNs + ":" + "PerseusProject" + "/" + ProjectParser.DefaultNs + ":" + "displayName", namespaceManager).Value;
            ProjectGuid = new Guid(currentNode.SelectSingleNode("/" + ProjectParser.DefaultNs + ":" + "PerseusProject" + "/" + ProjectParser.DefaultNs + ":" + "guid", namespaceManager).Value);
            // Matches LayerGroup elements in the namespace of the node Init left current.
            foreach (XPathNavigator item in currentNode.SelectDescendants("LayerGroup", currentNode.NamespaceURI, false))
            {
                foreach (XPathNavigator child in item.SelectSingleNode(".//" + ProjectParser.DefaultNs + ":" + "Layers", namespaceManager).SelectChildren(XPathNodeType.Element))
                {
                    // The child's own namespace declarations are registered first, so that the "i"
                    // lookup on the next line can resolve.
                    ProjectParser.AddNamespaces(ref namespaceManager, child, XmlNamespaceScope.Local);
                    if (child.GetAttribute("type", namespaceManager.LookupNamespace("i")) == "TileLayer")
                    {
                        // The layer is made current before the GetValue call without a node
                        // argument, so the Guid is read from this layer; a missing or malformed
                        // Guid makes the Guid constructor throw.
                        currentNode = child;
                        currentId = new Guid(GetValue<string>("Guid"));
                        // Two tile layers with the same Guid make Dictionary.Add throw
                        // ArgumentException and stop the parse.
                        navigators.Add(currentId, child);
                    }
                }
            }
            // Clears the layer left current by the loop, so no layer is selected until
            // SetCurrentLayer is called.
            currentNode = null;
            currentId = Guid.Empty;
        }

        public string GetTileLayerName()
        {
            // Copies the namespaces declared on the first LayerGroup's Layers element into the
            // manager, mapping the default (empty) prefix to DefaultNs, so the "a" prefix used
            // next resolves.
            foreach (KeyValuePair<string, string> nsnav in currentNode.SelectSingleNode("//" + ProjectParser.DefaultNs + ":" + "LayerGroup", namespaceManager).SelectSingleNode(".//" + ProjectParser.DefaultNs + ":" + "Layers", namespaceManager).GetNamespacesInScope(XmlNamespaceScope.Local))
                namespaceManager.AddNamespace(nsnav.Key == string.Empty ? ProjectParser.DefaultNs : nsnav.Key, nsnav.Value);
            // Searches every a:anyType in the whole document, not only the current layer, and
            // returns the first one whose Guid text matches.
            foreach (XPathNavigator item in currentNode.Select("//a:anyType", namespaceManager))
            {
                // The match is textual against Guid.ToString(), which gives the lowercase
                // hyphenated form, so the file has to store the Guid that way. On a match only the
                // file-name part of displayName is returned, e.g. "sets/Layer1" gives "Layer1".
                if (item.SelectSingleNode(".//" + ProjectParser.DefaultNs + ":" + "Guid", namespaceManager).Value == currentId.ToString())
                    return Path.GetFileName(item.SelectSingleNode(ProjectParser.DefaultNs + ":" + "displayName", namespaceManager).Value);
            }
            // Reached when no anyType carries the current layer's Guid.
            throw new LayerNotFoundException(currentId);
        }
    }
}
