using System.Security;

namespace Fenromex.SP.Innovator.Bdc.Utils
{
    internal class IomUtil
    {
        /// <summary>
        /// Fetches every item of the type in one unfiltered query. Each call logs in and out again,
        /// so no session is shared between calls.
        /// </summary>
        internal static Aras.IOM.Item GetItems(string itemType)
        {
            // create an IOM session with Innovator
            Aras.IOM.Innovator innovator = GetIomInstance();

            // get all items of the requested item type
            Aras.IOM.Item query = innovator.newItem(itemType, "get");
            Aras.IOM.Item result = query.apply();
            // log out, so that the session doesn't stay open on the server
            ((Aras.IOM.HttpServerConnection)innovator.getConnection()).Logout();

            return result;
        }

        private static Aras.IOM.Innovator GetIomInstance()
        {
            // create an IOM session with Innovator
            Aras.IOM.HttpServerConnection connection = Aras.IOM.IomFactory.CreateHttpServerConnection(Settings.InnovatorServerUrl, Settings.InnovatorDatabaseName, Settings.InnovatorUserName, Settings.InnovatorPassword);
            Aras.IOM.Item loginResult = connection.Login();
            // if authentication failed the result return value is error
            if (loginResult.isError())
            {
                // A failed login throws here, so no Innovator instance is ever built on an
                // unauthenticated connection.
                throw new SecurityException(string.Format("The requested login failed for user {0}.", Settings.InnovatorUserName));
            }
            return Aras.IOM.IomFactory.CreateInnovator(connection);
        }
    }
}
