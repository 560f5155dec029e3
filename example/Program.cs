/*
 * Runs the WebServiceManager's update-service queries one after another from the command line,
 * with fallback model, firmware and family values, and ends by downloading every plug-in that the
 * all-plug-ins query listed. Each query answers through an event on another thread. The handlers
 * print the result and call Arrived, which records that thread and signals resultArrived. Wait
 * starts one call, blocks on the signal and then joins the thread. The calls must keep their
 * order, because the all-plug-ins handler fills downloadUrls and the final DownloadList reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NGSolutionGlobals;
using NGWebServiceManager;

namespace Example
{
    /// <summary>
    /// Example.exe [serviceUrl] [model] [firmware] [family] [user password]
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// This event is auto-reset, so one Set releases one WaitOne and the event goes back to
        /// unsignaled.
        /// </summary>
        private static readonly AutoResetEvent resultArrived = new AutoResetEvent(false);
        private static readonly List<string> downloadUrls = new List<string>();
        private static Thread worker;

        private static void Main(string[] args)
        {
            string model = args.Length > 1 ? args[1] : "SC100";
            string firmware = args.Length > 2 ? args[2] : "FW-1.0";
            string family = args.Length > 3 ? args[3] : "Handheld";

            WebServiceManager manager = WebServiceManager.GetWebServiceManager();
            if (args.Length > 0)
            {
                manager.SetServiceUrl(args[0]);
            }
            // User and password are read only when both are given; with five arguments, args[4]
            // alone is ignored.
            if (args.Length > 5)
            {
                manager.AuthenticateServer(args[4], args[5]);
            }
            // Setting this folder empties it if it exists or creates it if not, as DownloadTests
            // checks, so the file list at the end shows only this process's downloads.
            manager.TempDownloadFolder = Path.Combine(Environment.CurrentDirectory, "downloads");
            manager.LogFilesFolder = Path.Combine(Environment.CurrentDirectory, "logs");
            manager.LogEnabled = true;

            manager.WebServiceQueryStartedEvent += (s, a) => Console.WriteLine("Query: " + a.Status);
            manager.PluginListByModelAvailableEvent += (s, a) => Plugins("Plug-ins of model " + model, a);
            manager.PluginListByModelandFirmwareVersionAvailableEvent += (s, a) =>
                Plugins("Plug-ins of model " + model + " and firmware " + firmware, a);
            manager.PluginListByFamilyAvailableEvent += (s, a) => Plugins("Plug-ins of family " + family, a);
            manager.AllPluginsListAvailableEvent += (s, a) =>
            {
                // The URLs are collected before Plugins calls Arrived, so the list is complete
                // when Wait returns and DownloadList reads it.
                a.PluginVersionList.ForEach(p => downloadUrls.Add(p.DownloadURL));
                Plugins("All plug-ins", a);
            };
            manager.LanguageListAvailableEvent += (s, a) =>
            {
                Console.WriteLine("Languages: " + a.Status);
                foreach (KeyValuePair<string, string> language in a.LanguageList)
                {
                    Console.WriteLine("  " + language.Key + " = " + language.Value);
                }
                Arrived();
            };
            manager.AppUpdateManifestURLAvailableEvent += (s, a) =>
            {
                Console.WriteLine("App update manifest URL: " + a.URLAvailableStatus + " " + a.AvailableURL);
                Arrived();
            };
            manager.DownloadListProgressEvent += (s, a) => Console.WriteLine("Progress: " +
                a.downloadListProgressprogressCount + "% (" + a.DownloadCompleted + " of " + a.PackageSize + " bytes)");
            manager.DownLoadListEvent += (s, a) =>
            {
                Console.WriteLine("Download list: " + a.downloadListStatus);
                // START only opens the run; Wait is released by the stage that ends it.
                if (a.downloadListStatus != DownloadStage.START)
                {
                    Arrived();
                }
            };
            manager.ErrorEvent += (s, a) => Console.WriteLine("Error: " + a.errorMessage);

            Console.WriteLine("Service available: " + manager.CheckServiceAvailability());
            Wait(() => manager.GetPluginListByModel(model));
            Wait(() => manager.GetPluginListByModelandFirmwareVersion(model, firmware));
            Wait(() => manager.GetPluginListByFamily(family));
            // GetAllPlugins takes no arguments, so the method group fits Action directly.
            Wait(manager.GetAllPlugins);
            Wait(manager.GetLanguageList);
            Wait(manager.GetAppUpdateManifestFileURL);
            Wait(() => manager.DownloadList(downloadUrls));
            Console.WriteLine("Downloaded to " + manager.TempDownloadFolder + ": " +
                string.Join(", ", Directory.GetFiles(manager.TempDownloadFolder)));
        }

        private static void Plugins(string title, PluginsListAvailableEventArgs a)
        {
            Console.WriteLine(title + ": " + a.uRLAvailableStatus);
            foreach (ScannerPlugInVersion p in a.PluginVersionList)
            {
                Console.WriteLine("  " + p.Name + " revision " + p.Revision + " build " + p.Build + ", " + p.Type +
                    ", family " + p.Family + ", firmware " + p.Firmware + ", " + p.Size + " bytes, schema " +
                    p.SchemaVersion + ", " + p.DownloadURL);
            }
            Arrived();
        }

        /// <summary>
        /// Runs on the library's worker thread, which still logs after the handler returns.
        /// </summary>
        private static void Arrived()
        {
            // The thread is stored before Set, so the Join in Wait sees this thread and not the
            // one from the previous call.
            worker = Thread.CurrentThread;
            resultArrived.Set();
        }

        /// <summary>
        /// Starts a call and waits for its result event and for the worker that raised it.
        /// </summary>
        private static void Wait(Action call)
        {
            call();
            resultArrived.WaitOne();
            // Joining keeps the next call from starting while the last event's thread still runs.
            worker.Join();
        }
    }
}
