/*
 * Provides the fixed server URL, database name, user name and password hash that IomUtil passes in
 * when it opens its HTTP connection to Innovator.
 */
namespace Fenromex.SP.Innovator.Bdc
{
    class Settings
    {
        internal static string InnovatorDatabaseName { get { return "InnovatorSolutions"; } }
        /// <summary>
        /// Each read computes the hash again through Innovator.ScalcMD5, so the connection receives
        /// the hash, not plain text.
        /// </summary>
        internal static string InnovatorPassword { get { return Aras.IOM.Innovator.ScalcMD5("YOUR_PASSWORD"); } }
        internal static string InnovatorServerUrl { get { return "http://localhost/InnovatorServer/Server/InnovatorServer.aspx"; } }
        internal static string InnovatorUserName { get { return "admin"; } }
    }
}
