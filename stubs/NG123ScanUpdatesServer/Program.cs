// Stand-in for the NG123ScanUpdates update server, which can't be had here. It answers the six
// SOAP 1.1 operations of the library's proxy from <dataFolder>/catalog.xml, and serves the files
// under <dataFolder> over plain HTTP GET and HEAD.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace NG123ScanUpdatesServer
{
    /// <summary>
    /// Stand-in for the update server, on HttpListener, bound to localhost and 127.0.0.1.
    /// </summary>
    public class UpdateServer
    {
        private const string Tempuri = "http://tempuri.org/";
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly string dataFolder;
        private readonly string authorization;
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// A null user leaves the requests open; otherwise every request needs HTTP Basic credentials.
        /// </summary>
        public UpdateServer(string dataFolder, int port, string user, string password)
        {
            this.dataFolder = Path.GetFullPath(dataFolder);
            if (user != null)
            {
                authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            }
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Accept()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }
                // Each request on its own thread: the library holds one response open while it
                // asks for the same file again.
                ThreadPool.QueueUserWorkItem(state => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                if (authorization != null && context.Request.Headers["Authorization"] != authorization)
                {
                    Console.WriteLine(context.Request.HttpMethod + " 401");
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"NG123ScanUpdates\"");
                }
                else if (context.Request.HttpMethod == "POST")
                {
                    Soap(context);
                }
                else
                {
                    SendFile(context);
                }
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                context.Response.Abort();
            }
        }

        private void Soap(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement operation = request.GetElementsByTagName("Body", SoapNamespace)[0].ChildNodes.OfType<XmlElement>().First();
            string op = operation.LocalName;
            Console.WriteLine("POST " + op);

            XmlDocument catalog = new XmlDocument();
            catalog.Load(Path.Combine(dataFolder, "catalog.xml"));
            string result;
            switch (op)
            {
                case "GetPluginListByModel":
                    result = Elements(catalog, "Plugin", p => Same(p, operation, "Model"));
                    break;
                case "GetPluginListByModelAndFirmware":
                    result = Elements(catalog, "Plugin", p => Same(p, operation, "Model") && Same(p, operation, "Firmware"));
                    break;
                case "GetPluginListByFamily":
                    result = Elements(catalog, "Plugin", p => Same(p, operation, "Family"));
                    break;
                case "GetAllPlugins":
                    result = Elements(catalog, "Plugin", p => true);
                    break;
                case "GetLanguageList":
                    result = Elements(catalog, "Language", l => true);
                    break;
                case "GetAppUpdateManifestFileURL":
                    result = catalog.GetElementsByTagName("ManifestURL", Tempuri)[0].InnerXml;
                    break;
                default:
                    context.Response.StatusCode = 500;
                    Send(context, "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>Unknown operation " +
                        op + "</faultstring></soap:Fault>");
                    return;
            }
            Send(context, "<" + op + "Response xmlns=\"" + Tempuri + "\"><" + op + "Result>" + result + "</" + op +
                "Result></" + op + "Response>");
        }

        /// <summary>
        /// True when the catalog element's child holds the request parameter of the same name.
        /// </summary>
        private static bool Same(XmlElement item, XmlElement operation, string name)
        {
            XmlElement parameter = operation[name, Tempuri];
            XmlElement field = item[name, Tempuri];
            return parameter != null && field != null && field.InnerText == parameter.InnerText;
        }

        private static string Elements(XmlDocument catalog, string name, Func<XmlElement, bool> match)
        {
            return string.Concat(catalog.GetElementsByTagName(name, Tempuri).OfType<XmlElement>().Where(match)
                .Select(e => e.OuterXml));
        }

        private static void Send(HttpListenerContext context, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" +
                SoapNamespace + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        private void SendFile(HttpListenerContext context)
        {
            string path = Path.Combine(dataFolder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
            if (!File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            context.Response.ContentLength64 = bytes.Length;
            if (context.Request.HttpMethod != "HEAD")
            {
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
        }
    }

    internal static class Program
    {
        /// <summary>
        /// NG123ScanUpdatesServer.exe &lt;dataFolder&gt; [port, default 8080] [user password]
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: NG123ScanUpdatesServer.exe <dataFolder> [port] [user password]");
                return 1;
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            UpdateServer server = new UpdateServer(args[0], port, args.Length > 3 ? args[2] : null,
                args.Length > 3 ? args[3] : null);
            server.Start();
            Console.WriteLine("NG123ScanUpdates stand-in on http://localhost:" + port + "/NG123ScanUpdates.asmx");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
