// Stand-in for Aras's IOM client library: an AML item, or the server's answer holding items or a Fault.
using System.Xml;

namespace Aras.IOM
{
    public class Item
    {
        private readonly HttpServerConnection m_connection;
        private readonly XmlElement m_node;

        internal Item(HttpServerConnection connection, XmlElement node)
        {
            m_connection = connection;
            m_node = node;
        }

        /// <summary>
        /// Sends this item to the server and returns its answer.
        /// </summary>
        public Item apply()
        {
            return m_connection.Send("ApplyItem", m_node.OuterXml);
        }

        /// <summary>
        /// True where the server answered with a Fault.
        /// </summary>
        public bool isError()
        {
            return m_node.Name == "Fault";
        }

        public int getItemCount()
        {
            return m_node.SelectNodes("Item").Count;
        }

        public Item getItemByIndex(int index)
        {
            return new Item(m_connection, (XmlElement)m_node.SelectNodes("Item")[index]);
        }

        public string getAttribute(string name, string defaultValue)
        {
            return m_node.HasAttribute(name) ? m_node.GetAttribute(name) : defaultValue;
        }

        /// <summary>
        /// The text of the child element that holds the property, or the default where there is none.
        /// </summary>
        public string getProperty(string name, string defaultValue = null)
        {
            XmlElement property = m_node[name];
            return property == null ? defaultValue : property.InnerText;
        }

        /// <summary>
        /// An attribute of the property's element, such as the keyed_name of a linked item, or the default.
        /// </summary>
        public string getPropertyAttribute(string name, string attribute, string defaultValue)
        {
            XmlElement property = m_node[name];
            return property != null && property.HasAttribute(attribute) ? property.GetAttribute(attribute) : defaultValue;
        }
    }
}
