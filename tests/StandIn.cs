/*
 * Runs an UpdateServer on a free loopback port for tests, over a new temporary folder. The
 * constructor writes catalog.xml before starting the server; tests add files with Serve and
 * catalog entries with Plugin, and Dispose stops the server and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NG123ScanUpdatesServer;

namespace NGWebServiceManager.Tests
{
    /// <summary>
    /// The update server's stand-in on a port of its own, over a folder that the test fills.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "ngwsm-" + Guid.NewGuid().ToString("N"));
        public readonly string BaseUrl;
        private readonly UpdateServer server;

        public StandIn(string catalog, string user = null, string password = null)
        {
            Directory.CreateDirectory(Folder);
            // The fragment, such as one or more Plugin strings, is wrapped in a Catalog root in
            // the tempuri.org namespace.
            File.WriteAllText(Path.Combine(Folder, "catalog.xml"), "<Catalog xmlns=\"http://tempuri.org/\">" + catalog + "</Catalog>");
            int port = FreePort();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            server = new UpdateServer(Folder, port, user, password);
            server.Start();
        }

        public string ServiceUrl
        {
            get { return BaseUrl + "NG123ScanUpdates.asmx"; }
        }

        /// <summary>
        /// Writes a file that the stand-in serves, and returns its URL.
        /// </summary>
        public string Serve(string name, byte[] content)
        {
            File.WriteAllBytes(Path.Combine(Folder, name), content);
            return BaseUrl + name;
        }

        public static string Plugin(string model, string firmware, string family, string releaseType, string size = "2048")
        {
            return "<Plugin><Name>P-" + model + "</Name><Revision>1.2</Revision><Build>12</Build><ReleaseType>" + releaseType +
                "</ReleaseType><Family>" + family + "</Family><Firmware>" + firmware + "</Firmware><Size>" + size +
                "</Size><PluginSchemaVersion>1.5</PluginSchemaVersion><DownloadURL>http://localhost/" + model + firmware +
                "</DownloadURL><Model>" + model + "</Model></Plugin>";
        }

        public static int FreePort()
        {
            // Port 0 lets the system assign an unused loopback port, which is read back and
            // released so UpdateServer can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The server is stopped before the folder and the files Serve wrote into it are
            // deleted recursively.
            server.Stop();
            Directory.Delete(Folder, true);
        }
    }
}
