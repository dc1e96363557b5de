/*
 * Reads the per-layer VSTileSet.xml of the Version1 layout. Parse points the base parser at that
 * file. The overrides query with //name, an absolute path that finds the first element of that
 * name anywhere in the document. Because the path has no namespace prefix, only elements in no
 * namespace match.
 */
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace ProcessingService.OfflineProcessing.Parsing
{
    internal class VS1xProjectParser : ProjectParser
    {
        private const string VS1TilesetSettingsFilename = "VSTileSet.xml";
        public void Parse(string pathToTileset)
        {
            Init(Path.Combine(pathToTileset, VS1TilesetSettingsFilename));
        }

        public int GetEnergyLevelsCount()
        {
            // Takes the first EnergyLevels element in the document; if there is none, container is
            // null and the next line throws.
            var container = currentNode.SelectSingleNode("//EnergyLevels");
            return container.Select(".//EnergyLevel").Count;
        }

        public override XPathNavigator GetNode(string name)
        {
            return GetNode(currentNode, $"//{name}", namespaceManager);
        }

        public override T GetValue<T>(string name, XPathNavigator node)
        {
            T value;
            if (!TryParseSingleXmlValue(node, $"//{name}", out value, namespaceManager))
            {
                throw new XmlException(FormatXmlExceptionMessage($"<{name}>", currentId.ToString(), projectPath));
            }
            return value;
        }

        public override T GetValue<T>(string name)
        {
            T value;
            if (!TryParseSingleXmlValue(currentNode, $"//{name}", out value, namespaceManager))
            {
                throw new XmlException(FormatXmlExceptionMessage($"<{name}>", currentId.ToString(), projectPath));
            }
            return value;
        }
    }
}
