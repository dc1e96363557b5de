/*
 * Both methods retry a query once for each prefix the resolver has in scope. Each try replaces
 * every occurrence of the placeholder NS with that prefix, and the search stops at the first
 * prefix that gives a match. Prefixes are tried in the dictionary's enumeration order.
 */
using System.Xml;
using System.Xml.XPath;

namespace ProcessingService.OfflineProcessing.Parsing
{
    /// <summary>
    /// This class contains extension methods for XPathNavigator that allow us to select and return nodes from any namespace without the need to know the namespace ahead of time.
    /// </summary>
    static class XPathNavigatorExtensions
    {
        internal const string NamespacePlaceholder = "NS";

        internal static XPathNodeIterator SelectAcrossNamespaces(this XPathNavigator node, string query, IXmlNamespaceResolver namespaceResolver, XmlNamespaceScope scope = XmlNamespaceScope.Local)
        {
            var namespaces = namespaceResolver.GetNamespacesInScope(scope);
            XPathNodeIterator nodeIterator = null;
            foreach (string ns in namespaces.Keys)
            {
                // Replace is case-sensitive, so a query without an uppercase NS runs unchanged for
                // every prefix.
                string fullQuery = query.Replace(NamespacePlaceholder, ns);
                nodeIterator = node.Select(fullQuery, namespaceResolver);
                if (nodeIterator.Count > 0)
                {
                    break;
                }
            }

            // With no match, this is the last empty iterator tried; it is null only when no prefix
            // is in scope.
            return nodeIterator;
        }

        internal static XPathNavigator SelectSingleNodeAcrossNamespaces(this XPathNavigator node, string query, IXmlNamespaceResolver namespaceResolver, XmlNamespaceScope scope = XmlNamespaceScope.Local)
        {
            var namespaces = namespaceResolver.GetNamespacesInScope(scope);
            XPathNavigator resultNode = null;
            foreach (string ns in namespaces.Keys)
            {
                string fullQuery = query.Replace(NamespacePlaceholder, ns);
                resultNode = node.SelectSingleNode(fullQuery, namespaceResolver);
                if (resultNode != null)
                {
                    break;
                }
            }

            // Null when no prefix produces a node.
            return resultNode;
        }
    }
}
