// Stand-in for Aras's IOM client library: the session that makes items, and the factory that opens it.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace Aras.IOM
{
    public class Innovator
    {
        private readonly HttpServerConnection m_connection;

        internal Innovator(HttpServerConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// Makes the AML item &lt;Item type="..." action="..."/&gt;, to be applied through this session's connection.
        /// </summary>
        public Item newItem(string itemTypeName, string action)
        {
            XmlElement node = new XmlDocument().CreateElement("Item");
            node.SetAttribute("type", itemTypeName);
            node.SetAttribute("action", action);
            return new Item(m_connection, node);
        }

        public IServerConnection getConnection()
        {
            return m_connection;
        }

        /// <summary>
        /// The MD5 hash of the text, as lowercase hex: the form in which Innovator takes a password.
        /// </summary>
        public static string ScalcMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }

    public class IomFactory
    {
        public static Innovator CreateInnovator(HttpServerConnection connection)
        {
            return new Innovator(connection);
        }

        public static HttpServerConnection CreateHttpServerConnection(string url, string database, string userName, string password)
        {
            return new HttpServerConnection(url, database, userName, password);
        }
    }
}
