/*
 * Tests WebServiceManager's service queries against a StandIn whose catalog holds four plug-ins,
 * two languages and a manifest URL. Plugins starts a query under a Recorder, checks that the query
 * first reports STARTED_QUERY, and returns the list event that follows. Firmwares turns a list
 * into sorted Name/Firmware pairs, so the order the service uses doesn't matter. ServiceTests
 * points the manager at a fresh StandIn for each test. ServiceErrorTests sets the URL in each test
 * and checks the statuses and errors for empty answers, a service that is down or silent, and
 * fields that can't be converted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NGSolutionGlobals;
using Xunit;

namespace NGWebServiceManager.Tests
{
    /// <summary>
    /// The service jobs, against the stand-in, through the manager as a caller uses it.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        private const string Catalog =
            "<ManifestURL>http://localhost/manifest.xml</ManifestURL>" +
            "<Language><LanguageID>en</LanguageID><LanguageName>English</LanguageName></Language>" +
            "<Language><LanguageID>de</LanguageID><LanguageName>Deutsch</LanguageName></Language>";

        private readonly WebServiceManager manager = WebServiceManager.GetWebServiceManager();
        /// <summary>
        /// Two FamA plug-ins of model M1, with firmware F1 and F2, and two FamB plug-ins, M2 and
        /// M3. The type "gamma" is no NGPluginTypes name and comes back as UNKNOWN.
        /// </summary>
        private readonly StandIn standIn = new StandIn(Catalog +
            StandIn.Plugin("M1", "F1", "FamA", "standard") + StandIn.Plugin("M1", "F2", "FamA", "beta") +
            StandIn.Plugin("M2", "F1", "FamB", "custom") + StandIn.Plugin("M3", "F1", "FamB", "gamma"));

        public ServiceTests()
        {
            manager.SetServiceUrl(standIn.ServiceUrl);
        }

        public void Dispose()
        {
            standIn.Dispose();
        }

        internal static PluginsListAvailableEventArgs Plugins(string eventName, Action query)
        {
            using (Recorder recorder = new Recorder())
            {
                query();
                // Next discards events of other names, so the list event must come after
                // WebServiceQueryStartedEvent. Had it come first, it would be dropped and the
                // second Next would fail after 30 seconds.
                Assert.Equal(WebServiceQueryStatus.STARTED_QUERY,
                    recorder.Next<WebServiceQueryStartedEventArgs>("WebServiceQueryStartedEvent").Status);
                return recorder.Next<PluginsListAvailableEventArgs>(eventName);
            }
        }

        private static string Firmwares(PluginsListAvailableEventArgs result)
        {
            // Every list passed here must have the status AVAILABLE.
            Assert.Equal(WebServiceQueryStatus.AVAILABLE, result.uRLAvailableStatus);
            // Sorted so that the order in which the service lists plug-ins doesn't matter.
            return string.Join(" ", result.PluginVersionList.Select(p => p.Name + "/" + p.Firmware).OrderBy(s => s));
        }

        [Fact]
        public void CheckServiceAvailabilityIsTrueWhileTheServiceAnswersAndFalseWithNothingListening()
        {
            Assert.True(manager.CheckServiceAvailability());
            // FreePort gives a port with nothing listening, so the check must come back false.
            manager.SetServiceUrl("http://127.0.0.1:" + StandIn.FreePort() + "/NG123ScanUpdates.asmx");
            Assert.False(manager.CheckServiceAvailability());
        }

        [Fact]
        public void GetPluginListByModelConvertsTheFields()
        {
            PluginsListAvailableEventArgs result = Plugins("PluginListByModelAvailableEvent", () => manager.GetPluginListByModel("M1"));
            // Only model M1 matches, giving P-M1/F1 and P-M1/F2.
            Assert.Equal("P-M1/F1 P-M1/F2", Firmwares(result));
            ScannerPlugInVersion beta = result.PluginVersionList.Single(p => p.Firmware == "F2");
            // The F2 entry is given type beta; the expected build, size, schema version and URL
            // check that text fields are converted to int, long, double and enum.
            Assert.Equal(12, beta.Build);
            Assert.Equal(GlobalEnumerations.NGPluginTypes.BETA, beta.Type);
            Assert.Equal(2048L, beta.Size);
            Assert.Equal(1.5, beta.SchemaVersion);
            Assert.Equal("FamA", beta.Family);
            Assert.Equal("http://localhost/M1F2", beta.DownloadURL);
            Assert.Equal(GlobalEnumerations.NGPluginTypes.STANDARD, result.PluginVersionList.Single(p => p.Firmware == "F1").Type);
        }

        [Fact]
        public void GetPluginListByModelandFirmwareVersionMatchesBoth()
        {
            PluginsListAvailableEventArgs result = Plugins("PluginListByModelandFirmwareVersionAvailableEvent",
                () => manager.GetPluginListByModelandFirmwareVersion("M1", "F2"));
            // Model M1 alone would give two plug-ins; the firmware narrows the result to one.
            Assert.Equal("P-M1/F2", Firmwares(result));
        }

        [Fact]
        public void GetPluginListByFamilyMatchesTheFamily()
        {
            PluginsListAvailableEventArgs result = Plugins("PluginListByFamilyAvailableEvent", () => manager.GetPluginListByFamily("FamB"));
            // Family FamB spans two models, M2 and M3.
            Assert.Equal("P-M2/F1 P-M3/F1", Firmwares(result));
            Assert.Equal(GlobalEnumerations.NGPluginTypes.CUSTOM, result.PluginVersionList.Single(p => p.Name == "P-M2").Type);
        }

        [Fact]
        public void GetAllPluginsListsEveryPlugin()
        {
            PluginsListAvailableEventArgs result = Plugins("AllPluginsListAvailableEvent", manager.GetAllPlugins);
            // All four plug-ins are listed, whatever their model, family or type.
            Assert.Equal("P-M1/F1 P-M1/F2 P-M2/F1 P-M3/F1", Firmwares(result));
        }

        [Fact]
        public void GetLanguageListGivesIdsAndNames()
        {
            using (Recorder recorder = new Recorder())
            {
                manager.GetLanguageList();
                LanguageListAvailableEventArgs result = recorder.Next<LanguageListAvailableEventArgs>("LanguageListAvailableEvent");
                Assert.Equal(WebServiceQueryStatus.AVAILABLE, result.Status);
                // The language entries become an ID-to-name dictionary: en to English, de to
                // Deutsch.
                Assert.Equal(new Dictionary<string, string> { { "en", "English" }, { "de", "Deutsch" } }, result.LanguageList);
            }
        }

        [Fact]
        public void GetAppUpdateManifestFileURLGivesTheUrl()
        {
            using (Recorder recorder = new Recorder())
            {
                manager.GetAppUpdateManifestFileURL();
                URLAvailableEventArgs result = recorder.Next<URLAvailableEventArgs>("AppUpdateManifestURLAvailableEvent");
                Assert.Equal(WebServiceQueryStatus.AVAILABLE, result.URLAvailableStatus);
                Assert.Equal("http://localhost/manifest.xml", result.AvailableURL);
            }
        }

        [Fact]
        public void AuthenticateServerSendsTheCredentials()
        {
            using (StandIn guarded = new StandIn(StandIn.Plugin("M1", "F1", "FamA", "standard"), "alice", "secret"))
            {
                manager.SetServiceUrl(guarded.ServiceUrl);
                // Without credentials, the guarded StandIn refuses the query and the status is
                // FAILURE rather than an exception.
                Assert.Equal(WebServiceQueryStatus.FAILURE,
                    Plugins("AllPluginsListAvailableEvent", manager.GetAllPlugins).uRLAvailableStatus);
                manager.AuthenticateServer("alice", "secret");
                // After AuthenticateServer, the same query succeeds.
                Assert.Equal("P-M1/F1", Firmwares(Plugins("AllPluginsListAvailableEvent", manager.GetAllPlugins)));
                string target = Path.Combine(guarded.Folder, "saved", "p.bin");
                using (Recorder recorder = new Recorder())
                {
                    // The download goes through the same guarded StandIn, so the credentials must
                    // be sent with file requests too.
                    Assert.True(manager.DownloadList(new Dictionary<string, string> { { guarded.Serve("p.bin", new byte[] { 1, 2, 3 }), target } }));
                    Assert.Equal(DownloadStage.END, recorder.End());
                }
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(target));
            }
        }
    }

    /// <summary>
    /// The statuses that the queries rest on when the answer or the service is not as wished.
    /// </summary>
    public class ServiceErrorTests
    {
        private readonly WebServiceManager manager = WebServiceManager.GetWebServiceManager();

        private PluginsListAvailableEventArgs ByModel(StandIn standIn, string model)
        {
            manager.SetServiceUrl(standIn.ServiceUrl);
            return ServiceTests.Plugins("PluginListByModelAvailableEvent", () => manager.GetPluginListByModel(model));
        }

        [Fact]
        public void AModelWithNoPluginsIsNotAvailable()
        {
            using (StandIn standIn = new StandIn(StandIn.Plugin("M1", "F1", "FamA", "standard")))
            {
                // No catalog entry has model M9, so the status is NOTAVAILABLE and the list is
                // empty, not null.
                PluginsListAvailableEventArgs result = ByModel(standIn, "M9");
                Assert.Equal(WebServiceQueryStatus.NOTAVAILABLE, result.uRLAvailableStatus);
                Assert.Empty(result.PluginVersionList);
            }
        }

        [Fact]
        public void AServiceThatIsDownGivesFailureAndAnError()
        {
            // With nothing listening at this URL, the list event reports FAILURE and ErrorEvent
            // carries a message.
            manager.SetServiceUrl("http://127.0.0.1:" + StandIn.FreePort() + "/NG123ScanUpdates.asmx");
            using (Recorder recorder = new Recorder())
            {
                manager.GetPluginListByFamily("FamA");
                Assert.Equal(WebServiceQueryStatus.FAILURE,
                    recorder.Next<PluginsListAvailableEventArgs>("PluginListByFamilyAvailableEvent").uRLAvailableStatus);
                Assert.NotEmpty(recorder.Next<ErrorEventArgs>("ErrorEvent").errorMessage);
            }
        }

        [Fact]
        public void ASizeThatIsNoNumberFailsTheList()
        {
            // The size given as "big" is not a number, and it turns the query's status to FAILURE.
            using (StandIn standIn = new StandIn(StandIn.Plugin("M1", "F1", "FamA", "standard", "big")))
            {
                Assert.Equal(WebServiceQueryStatus.FAILURE, ByModel(standIn, "M1").uRLAvailableStatus);
            }
        }

        [Fact]
        public void AnUnknownReleaseTypeBecomesUnknown()
        {
            using (StandIn standIn = new StandIn(StandIn.Plugin("M1", "F1", "FamA", "gamma")))
            {
                Assert.Equal(GlobalEnumerations.NGPluginTypes.UNKNOWN, ByModel(standIn, "M1").PluginVersionList.Single().Type);
            }
        }

        [Fact]
        public void CheckServiceAvailabilityIsFalseWhenTheTimeoutPasses()
        {
            // Port 0 lets the system pick a free port. The socket takes connections into its
            // queue, but nothing reads them or answers, so only the timeout can end the check.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                manager.SetServiceUrl("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/NG123ScanUpdates.asmx");
                // A TimeOut of 1 makes the check give up quickly instead of waiting out a longer
                // limit.
                manager.TimeOut = 1;
                Assert.False(manager.CheckServiceAvailability());
            }
            finally
            {
                // Restored to 60 in finally so that later tests on the shared manager don't time
                // out at once.
                manager.TimeOut = 60;
                silent.Stop();
            }
        }
    }
}
