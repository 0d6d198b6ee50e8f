/*
 * Lets XmlSerializer persist a Dictionary. WriteXml emits an i element holding alternating k and v
 * elements, each wrapping a key or value written by a per-type XmlSerializer, and ReadXml walks
 * the same layout back into Add calls.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Shared.Legacy.Data
{
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            bool wasEmpty = reader.IsEmptyElement;
            // Steps past the enclosing start tag; an empty enclosing element holds no i element,
            // so reading ends here.
            reader.Read();

            if (wasEmpty)
                return;

            // A self-closing i has no end tag. ReadStartElement consumes it whole, the loop sees
            // the enclosing end tag at once, and the closing read below is skipped.
            bool noPairs = reader.IsEmptyElement;
            reader.ReadStartElement("i");

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("k");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("v");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // Add throws on a duplicate key, so repeated k values abort the whole read.
                this.Add(key, value);
                // Skips whitespace so the loop test sees either the next k or the closing i tag.
                reader.MoveToContent();
            }

            // Consumes the closing i tag (an empty i has none), then the dictionary's own end tag.
            if (!noPairs)
                reader.ReadEndElement();
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            writer.WriteStartElement("i");
            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("k");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();
                writer.WriteStartElement("v");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
