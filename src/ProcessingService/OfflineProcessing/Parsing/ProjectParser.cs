/*
 * Base class for the XML project readers. Init loads a file into an XPath navigator placed on the
 * top element and registers every namespace declared there, mapping the default namespace to the
 * prefix "ns". The GetValue overloads build a child-element query from that prefix and parse the
 * match through TryParseNode. When parsing fails, they throw an XmlException whose text names the
 * element, currentId and projectPath. Subclasses provide the entry point that calls Init and may
 * override the query shape. Every lookup depends on Init having run first, because currentNode and
 * namespaceManager stay null until then.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace ProcessingService.OfflineProcessing.Parsing
{
    public abstract class ProjectParser
    {
        /// <summary>
        /// XPath 1.0 cannot match an element in a default namespace without a prefix, so
        /// AddNamespaces registers the unprefixed namespace under this name.
        /// </summary>
        protected static readonly string DefaultNs = "ns";

        protected XPathNavigator currentNode;
        protected XmlNamespaceManager namespaceManager;
        protected string projectPath;
        protected Guid currentId;

        protected void Init(string pathToXml)
        {
            projectPath = pathToXml;
            XPathDocument doc = new XPathDocument(projectPath);
            currentNode = doc.CreateNavigator();
            namespaceManager = new XmlNamespaceManager(currentNode.NameTable);
            // Moves from the document root to its first child, normally the top element, so the
            // namespace scan and later relative queries start there.
            currentNode.MoveToFirstChild();
            AddNamespaces(ref namespaceManager, currentNode, XmlNamespaceScope.All);
        }

        protected static void AddNamespaces(ref XmlNamespaceManager namespaceManager, IXmlNamespaceResolver node, XmlNamespaceScope scope)
        {
            IDictionary<string, string> namespaces = node?.GetNamespacesInScope(scope);
            if (namespaces != null)
            {
                foreach (var pair in namespaces)
                {
                    // An empty key is the default namespace; it is stored under DefaultNs so that
                    // queries such as ./ns:rows can reach it.
                    namespaceManager.AddNamespace(pair.Key == string.Empty ? DefaultNs : pair.Key, pair.Value);
                }
            }
        }

        protected static string FormatXmlExceptionMessage(string node, string mapsProjectPath)
        {
            return $"The XML node {node} was not found in the project file {mapsProjectPath}.";
        }

        protected static string FormatXmlExceptionMessage(string node, string tileLayerGuid, string mapsProjectPath)
        {
            return $"The XML node {node} for the TileLayer with Guid \"{tileLayerGuid}\" was not found in the project file {mapsProjectPath}.";
        }

        protected static bool TryParseSingleXmlValue<T>(XPathNavigator node, string query, out T value, IXmlNamespaceResolver namespaceResolver)
        {
            return TryParseNode(node.SelectSingleNode(query, namespaceResolver), out value);
        }

        protected static bool TryParseSingleXmlValueAcrossNamespaces<T>(XPathNavigator node, string query, out T value, IXmlNamespaceResolver namespaceResolver, XmlNamespaceScope scope = XmlNamespaceScope.Local)
        {
            return TryParseNode(node.SelectSingleNodeAcrossNamespaces(query, namespaceResolver, scope), out value);
        }

        protected static XPathNavigator GetNode(XPathNavigator node, string query, IXmlNamespaceResolver namespaceResolver, XmlNamespaceScope scope = XmlNamespaceScope.Local)
        {
            return node.SelectSingleNodeAcrossNamespaces(query, namespaceResolver, scope);
        }

        /// <summary>
        /// Returns the direct child of currentNode with this name in the default namespace, or null
        /// when there is none.
        /// </summary>
        public virtual XPathNavigator GetNode(string name)
        {
            return GetNode(currentNode, $"./{DefaultNs}:{name}", namespaceManager, XmlNamespaceScope.Local);
        }

        protected static bool TryParseNode<T>(XPathNavigator node, out T value)
        {
            // The element text is tried first and converted with ValueAs, which throws rather than
            // returning false when the text does not convert to T.
            if (node != null && !string.IsNullOrWhiteSpace(node.Value))
            {
                value = (T)node.ValueAs(typeof(T));
                // For a value type this is always true after the cast.
                return value != null;
            }

            // For the v2 versions of the project file the value can also be stored in the attribute;
            if (node != null)
            {
                string strValue = node.GetAttribute("Value", string.Empty);
                if (!string.IsNullOrWhiteSpace(strValue))
                {
                    // Attribute text is converted with Convert.ChangeType, which, unlike ValueAs,
                    // uses the current culture's number format.
                    value = (T)Convert.ChangeType(strValue, typeof(T));
                    return true;
                }
            }

            // Tile name can be empty.
            if (!typeof(T).IsValueType)
            {
                // A missing or blank element read as a reference type such as string succeeds with
                // null, so GetValue<string> does not throw for it; for int or another value type
                // the same case returns false and GetValue throws.
                value = default(T);
                return true;
            }

            value = default(T);
            return false;
        }

        public virtual T GetValue<T>(string name)
        {
            T value;
            // Looks for a direct child of currentNode in the default namespace; for example, name
            // "rows" becomes ./ns:rows.
            if (!TryParseSingleXmlValue(currentNode, $"./{DefaultNs}:{name}", out value, namespaceManager))
            {
                throw new XmlException(FormatXmlExceptionMessage($"<{name}>", currentId.ToString(), projectPath));
            }
            return value;
        }

        public virtual T GetValue<T>(string name, XPathNavigator node)
        {
            T value;
            if (!TryParseSingleXmlValue(node, $"./{DefaultNs}:{name}", out value, namespaceManager))
            {
                throw new XmlException(FormatXmlExceptionMessage($"<{name}>", currentId.ToString(), projectPath));
            }
            return value;
        }

        public virtual T GetValue<T>(string name, XPathNavigator node, string ns)
        {
            T value;
            // ns must be a prefix known to namespaceManager for the query to compile.
            if (!TryParseSingleXmlValue(node, $"./{ns}:{name}", out value, namespaceManager))
            {
                throw new XmlException(FormatXmlExceptionMessage($"<{name}>", currentId.ToString(), projectPath));
            }
            return value;
        }
    }
}
