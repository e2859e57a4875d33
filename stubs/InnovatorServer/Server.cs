// Stand-in for the Aras Innovator server: answers the IOM client's AML requests from one AML data file.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace InnovatorServer
{
    public class Server
    {
        /// <summary>
        /// The address that the BDC model's Settings.InnovatorServerUrl names.
        /// </summary>
        public const string Prefix = "http://localhost:80/InnovatorServer/Server/";

        private static int m_openSessions;

        /// <summary>
        /// The sessions that a ValidateUser opened and no LogOff has ended yet.
        /// </summary>
        public static int OpenSessions { get { return m_openSessions; } }

        public static void Main(string[] args)
        {
            Start(args[0]);
            Console.WriteLine("Innovator server stand-in serving {0} on {1}", args[0], Prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Serves the data file until the returned listener is closed.
        /// </summary>
        public static HttpListener Start(string dataFile)
        {
            XElement data = XElement.Load(dataFile);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(Prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    Answer(data, listener.GetContext());
                }
            });
            return listener;
        }

        /// <summary>
        /// A Fault where the database, user or password hash don't match the file; else a Result, counting the open sessions.
        /// </summary>
        private static void Answer(XElement data, HttpListenerContext context)
        {
            XElement item = XElement.Load(context.Request.InputStream).Element("Item");
            string user = context.Request.Headers["AUTHUSER"];
            bool known = (string)data.Attribute("database") == context.Request.Headers["DATABASE"]
                && data.Elements("Item").Any(u => (string)u.Attribute("type") == "User" && (string)u.Element("login_name") == user
                    && (string)u.Element("password") == context.Request.Headers["AUTHPASSWORD"]);
            XElement answer;
            if (!known)
            {
                answer = Fault("Authentication failed for " + user);
            }
            else if (context.Request.Headers["SOAPACTION"] == "ValidateUser" || context.Request.Headers["SOAPACTION"] == "LogOff")
            {
                m_openSessions += context.Request.Headers["SOAPACTION"] == "ValidateUser" ? 1 : -1;
                answer = new XElement("Result");
            }
            else if (context.Request.Headers["SOAPACTION"] == "ApplyItem" && (string)item.Attribute("action") == "get")
            {
                // Gives every item of the type, ignoring id and other criteria, which Innovator
                // applies; no match gives an empty Result here, where Innovator answers with a
                // Fault.
                answer = new XElement("Result", data.Elements("Item").Where(i => (string)i.Attribute("type") == (string)item.Attribute("type")));
            }
            else
            {
                answer = Fault("Not supported by this stand-in: " + item);
            }
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.ContentType = "text/xml";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static XElement Fault(string text)
        {
            return new XElement("Fault", new XElement("faultstring", text));
        }
    }
}
