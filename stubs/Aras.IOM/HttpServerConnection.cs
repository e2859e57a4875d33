// Stand-in for Aras's IOM client library: the HTTP connection that posts AML to an Innovator server.
using System.Net.Http;
using System.Text;
using System.Xml;

namespace Aras.IOM
{
    public interface IServerConnection
    {
    }

    public class HttpServerConnection : IServerConnection
    {
        private static readonly HttpClient m_client = new HttpClient();
        private readonly string m_url;
        private readonly string m_database;
        private readonly string m_userName;
        private readonly string m_password;

        internal HttpServerConnection(string url, string database, string userName, string password)
        {
            m_url = url;
            m_database = database;
            m_userName = userName;
            m_password = password;
        }

        /// <summary>
        /// Asks the server to validate the user; the answer is an error where the server refuses the login.
        /// </summary>
        public Item Login()
        {
            return Send("ValidateUser", "<Item/>");
        }

        /// <summary>
        /// Asks the server to end the session that Login opened.
        /// </summary>
        public void Logout()
        {
            Send("LogOff", "<Item/>");
        }

        /// <summary>
        /// Posts the item inside &lt;AML&gt; with the user's credentials, and returns the server's answer.
        /// </summary>
        internal Item Send(string soapAction, string itemXml)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, m_url);
            request.Headers.Add("SOAPACTION", soapAction);
            request.Headers.Add("DATABASE", m_database);
            request.Headers.Add("AUTHUSER", m_userName);
            request.Headers.Add("AUTHPASSWORD", m_password);
            request.Content = new StringContent("<AML>" + itemXml + "</AML>", Encoding.UTF8, "text/xml");
            HttpResponseMessage response = m_client.SendAsync(request).GetAwaiter().GetResult();
            XmlDocument answer = new XmlDocument();
            answer.LoadXml(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
            return new Item(this, answer.DocumentElement);
        }
    }
}
