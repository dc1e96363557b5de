using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Plugin.SEM.Infrastructure.Shared
{
    /// <summary>
    /// Holds a stored value whose type is not known, as the raw XML of its whole element.
    /// </summary>
    public class UnknownTypeHolder : IXmlSerializable
    {
        public string RawData { get; private set; }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            RawData = reader.ReadOuterXml();
        }

        /// <summary>
        /// Values of unknown types are only read, never written.
        /// </summary>
        public void WriteXml(XmlWriter writer) => throw new NotSupportedException();
    }
}
