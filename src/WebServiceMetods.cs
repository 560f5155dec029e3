/*
 * Runs the NG123ScanUpdates SOAP operations synchronously and reports each answer as an event on
 * the owning WebServiceManager. A query method calls one operation and passes the reply to a
 * private completion method, which converts it and raises the matching list or URL event with
 * AVAILABLE, NOTAVAILABLE or FAILURE. When an exception reaches a query method, it raises that
 * same event with FAILURE and an empty payload, then the manager's error event, then logs the
 * message. wsCheckServiceAvailability sets the manager's availability flags instead of raising an
 * event. The manager supplies the URL, credentials, thread key and events, so the constructor that
 * takes it must be used before any query.
 */
namespace NGWebServiceManager
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using NGSolutionGlobals;
    using NGWebServiceManager.NG123ScanUpdates;

    /// <summary>
    /// The proxy's URL and credentials are copied from the manager only in the constructor, so
    /// replacing the manager's Url or credentials later does not reach an existing instance.
    /// </summary>
    internal class WebServiceMetods
    {
        #region constantants

        private const int SUCCESS = 1;

        #endregion
        #region strings

        #region firmware_types
        /// <summary>
        /// These strings are matched exactly and case-sensitively against Plugin.ReleaseType in
        /// CreatePluginList; any other text, including different casing such as Beta, maps to
        /// UNKNOWN.
        /// </summary>
        private const string custom = "custom"; //CES_FIRMWARE_RELTYPE_CUSTOM
        private const string standard = "standard"; //CES_FIRMWARE_RELTYPE_FINAL
        private const string beta = "beta"; //CES_FIRMWARE_RELTYPE_BETA
        private const string unknown = "unknown"; //CES_FIRMWARE_RELTYPE_UNKNOWN
        private const string x_custom_beta = "x_custom_beta"; //CES_FIRMWARE_RELTYPE_X_CUSTOM_BETA
        private const string none = "none"; //CES_FIRMWARE_RELTYPE_NONE
        #endregion
        #endregion

        /// <summary>
        /// Key placed in the URL event when a manifest query succeeds; the manifest failure path
        /// and every other event in this class use wsmgr.threadKey instead.
        /// </summary>
        public int key;

        private WebServiceManager wsmgr;

        /// <summary>
        /// Each query here uses the proxy's blocking calls, not its Async variants, so the calling
        /// thread waits until the SOAP reply arrives or the call throws.
        /// </summary>
        private NG123ScanUpdates.NG123ScanUpdates ws;

        /// <summary>
        /// Leaves ws and wsmgr null; every other method dereferences both, so an instance built
        /// this way cannot run a query.
        /// </summary>
        internal WebServiceMetods()
        {

        }

        /// <summary>
        /// The proxy's own constructor loads its address from application settings; a manager Url
        /// that is not the empty string replaces that address before any call is made.
        /// </summary>
        internal WebServiceMetods(WebServiceManager wsmgrobject)
        {
            this.ws = new NG123ScanUpdates.NG123ScanUpdates();
            if (wsmgrobject.Url != string.Empty)
            {
                this.ws.Url = wsmgrobject.Url;
            }
            this.ws.Credentials = wsmgrobject.credentials;
            this.wsmgr = wsmgrobject;
        }

        /// <summary>
        /// Probes the service by calling GetAppUpdateManifestFileURL and discarding the reply: any
        /// call that returns counts as available, whatever it returned, and any exception counts as
        /// unavailable. IsServiceAvailableStatusChanged is set true on both outcomes, so it marks
        /// that a check finished even when availability is the same as before.
        /// </summary>
        internal void wsCheckServiceAvailability()
        {
            try
            {
                this.ws.GetAppUpdateManifestFileURL();
                this.wsmgr.IsServiceAvailable = true;
                this.wsmgr.IsServiceAvailableStatusChanged = true;
            }
            catch (Exception ex)
            {
                this.wsmgr.IsServiceAvailable = false;
                this.wsmgr.IsServiceAvailableStatusChanged = true;
                // No event is raised on this path; the failure shows only through the flags and
                // the log line.
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.wsCheckServiceAvailability +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }
        /// <summary>
        /// works on the input passed
        /// all other methods have just one input
        /// </summary>
        /// <param name="o"></param>
        public void wsGetPluginsByModel(object o)
        {
            try
            {
                // o must be a PluginInArgs; any other type throws InvalidCastException here, which
                // the catch below reports exactly like a service failure. Only Model is read.
                PluginInArgs inputs = (PluginInArgs)o;
                Plugin[] p = this.ws.GetPluginListByModel(inputs.Model);
                // The completion method has its own catch; an exception that still escapes it
                // lands in this catch and produces another FAILURE event.
                this.ws_GetPluginsForModelCompleted(p);
            }
            catch (Exception ex)
            {
                // The payload is an empty list rather than null, so a FAILURE result still carries
                // a list with Count 0.
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaisePluginListByModelAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.wsGetPluginsByModel +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        private void ws_GetPluginsForModelCompleted(Plugin[] Result)
        {
            // CreatePluginList returns FAILURE args instead of throwing for bad records, so this
            // catch typically handles an exception thrown while raising the event, such as from a
            // handler; listeners then receive the event a second time, now with FAILURE and an
            // empty list.
            try
            {
                // When conversion fails, CreatePluginList has already logged and the event below
                // carries FAILURE, but no error event is raised on that path.
                PluginsListAvailableEventArgs plave = CreatePluginList(Result);

                this.wsmgr.OnRaisePluginListByModelAvailableEvent(plave);
            }
            catch (Exception ex)
            {
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaisePluginListByModelAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.ws_GetPluginsForModelCompleted +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }
        /// <summary>
        /// works on the input passed
        /// all other methods have just one input
        /// </summary>
        /// <param name="o"></param>
        public void wsGetbyModelandFirmwareVersion(object o)
        {
            try
            {
                // Reads Model and FirmwareVersion from the PluginInArgs; the same cast rule as the
                // by-model query applies.
                PluginInArgs inputs = (PluginInArgs)o;
                Plugin[] p = this.ws.GetPluginListByModelAndFirmware(inputs.Model, inputs.FirmwareVersion);
                this.ws_GetPluginForModelFirmwareAndRevisionCompleted(p);
            }
            catch (Exception ex)
            {
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaisePluginListByModelandFirmwareVersionAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.wsGetbyModelandFirmwareVersion +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        private void ws_GetPluginForModelFirmwareAndRevisionCompleted(Plugin[] Result)
        {
            // Same handling as the by-model completion, but every outcome is reported through the
            // model-and-firmware event.
            try
            {

                PluginsListAvailableEventArgs plave = CreatePluginList(Result);

                this.wsmgr.OnRaisePluginListByModelandFirmwareVersionAvailableEvent(plave);
            }
            catch (Exception ex)
            {
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaisePluginListByModelandFirmwareVersionAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.ws_GetPluginForModelFirmwareAndRevisionCompleted +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        /// <summary>
        /// works on the input passed
        /// all other methods have just one input
        /// </summary>
        /// <param name="o"></param>
        public void wsGetbyFamily(object o)
        {
            try
            {
                // Only Family is read from the PluginInArgs.
                PluginInArgs inputs = (PluginInArgs)o;
                Plugin[] p = this.ws.GetPluginListByFamily(inputs.Family);
                this.ws_GetPluginForFamilyCompleted(p);
            }
            catch (Exception ex)
            {
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaisePluginListByFamilyAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.wsGetbyFamily +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        private void ws_GetPluginForFamilyCompleted(Plugin[] Result)
        {
            try
            {
                // Same handling as the by-model completion, reported through the family event.
                PluginsListAvailableEventArgs plave = CreatePluginList(Result);

                this.wsmgr.OnRaisePluginListByFamilyAvailableEvent(plave);
            }
            catch (Exception ex)
            {
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaisePluginListByFamilyAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.ws_GetPluginForFamilyCompleted +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        public void wsGetAllPlugins()
        {
            try
            {
                // Sends no parameters, so no PluginInArgs is needed.
                Plugin[] p = this.ws.GetAllPlugins();
                this.ws_GetAllPluginsCompleted(p);
            }
            catch (Exception ex)
            {
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaiseAllPluginsListAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.wsGetAllPlugins +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        private void ws_GetAllPluginsCompleted(Plugin[] Result)
        {
            try
            {
                PluginsListAvailableEventArgs plave = CreatePluginList(Result);

                this.wsmgr.OnRaiseAllPluginsListAvailableEvent(plave);
            }
            catch (Exception ex)
            {
                List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();
                PluginsListAvailableEventArgs plave = new PluginsListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, splv);

                this.wsmgr.OnRaiseAllPluginsListAvailableEvent(plave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.ws_GetAllPluginsCompleted +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        public void wsGetLanguageList()
        {
            try
            {
                Language[] result = this.ws.GetLanguageList();
                this.ws_GetLanguageListCompleted(result);
            }
            catch (Exception ex)
            {
                // An empty dictionary rather than null is sent with FAILURE, so handlers always
                // receive a dictionary.
                Dictionary<string, string> languageList = new Dictionary<string, string>();
                LanguageListAvailableEventArgs llave = new LanguageListAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE, languageList);

                this.wsmgr.OnRaiseLanguageListAvailableEvent(llave);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.wsGetLanguageList +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        private void ws_GetLanguageListCompleted(Language[] Result)
        {

            // A null Result throws here; with no catch in this method, the exception reaches
            // wsGetLanguageList, which reports FAILURE. For 3 entries i runs 3, 2, 1 and reads
            // indices 2, 1, 0.
            int i = Result.Length;
            Dictionary<string, string> languageList = new Dictionary<string, string>();
            for (; i != 0; i--)
            {
                // Dictionary.Add throws ArgumentException on a repeated LanguageID and
                // ArgumentNullException on a null one; either discards the whole list, because the
                // caller's catch sends FAILURE with an empty dictionary.
                languageList.Add(Result[i - 1].LanguageID, Result[i - 1].LanguageName);
            }
            WebServiceQueryStatus status;
            // An empty reply array yields NOTAVAILABLE, not FAILURE.
            if (languageList.Count == 0)
            {
                status = WebServiceQueryStatus.NOTAVAILABLE;
            }
            else
            {
                status = WebServiceQueryStatus.AVAILABLE;
            }
            LanguageListAvailableEventArgs llave = new LanguageListAvailableEventArgs(this.wsmgr.threadKey, status,
                                                                                      languageList);

            // An exception from a handler here also reaches wsGetLanguageList's catch, so
            // listeners then receive a second event, with FAILURE.
            this.wsmgr.OnRaiseLanguageListAvailableEvent(llave);
        }

        public void wsGetAppUpdateManifestFileURL()
        {
            try
            {
                string result = this.ws.GetAppUpdateManifestFileURL();

                this.ws_GetAppUpdateManifestFileURL(result);
            }
            catch (Exception ex)
            {
                // On failure the URL is string.Empty, so a handler must check the status to tell a
                // failed call from a reply without a URL.
                URLAvailableEventArgs uaea = new URLAvailableEventArgs(this.wsmgr.threadKey,
                    WebServiceQueryStatus.FAILURE,
                                                                       string.Empty);

                this.wsmgr.OnRaiseAppUpdateManifestURLAvailableEvent(uaea);

                ErrorEventArgs eea = new ErrorEventArgs(this.wsmgr.threadKey, ex.Message);
                this.wsmgr.OnErrorEvent(eea);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.wsGetAppUpdateManifestFileURL +
                               WebServiceManagerResource.Colon +
                               ex.Message);
            }
        }

        private void ws_GetAppUpdateManifestFileURL(string url)
        {
            WebServiceQueryStatus status;
            // Any url other than string.Empty, including null, counts as AVAILABLE.
            if (string.Empty != url)
            {
                status = WebServiceQueryStatus.AVAILABLE;
            }
            else
            {
                status = WebServiceQueryStatus.NOTAVAILABLE;
            }
            URLAvailableEventArgs uaea = new URLAvailableEventArgs(key, status, url);

            this.wsmgr.OnRaiseAppUpdateManifestURLAvailableEvent(uaea);
        }

        /// <summary>
        /// Converts the service's string-typed plugin records into ScannerPlugInVersion objects and
        /// picks the status: AVAILABLE for at least one record, NOTAVAILABLE for an empty array,
        /// FAILURE if any step throws, including a null Result. Bad records do not throw out of it;
        /// it logs and returns FAILURE args instead, and it raises no event of its own.
        /// </summary>
        private PluginsListAvailableEventArgs CreatePluginList(Plugin[] Result)
        {
            WebServiceQueryStatus status;
            List<ScannerPlugInVersion> splv = new List<ScannerPlugInVersion>();

            try
            {
                // Iterates from the last record to the first, so the list comes out reversed:
                // service order A, B, C gives C, B, A.
                int i = Result.Length;
                for (; i != 0; i--)
                {

                    ScannerPlugInVersion v = new ScannerPlugInVersion();
                    v.Name = Result[i - 1].Name;
                    v.Revision = Result[i - 1].Revision;

                    // An empty Build leaves v.Build at its initial value; any other text,
                    // including null, goes to int.Parse with the current culture, which throws on
                    // null or non-numeric text.
                    if (string.Empty != Result[i - 1].Build)
                    {
                        v.Build = int.Parse(Result[i - 1].Build);
                    }

                    string type = Result[i - 1].ReleaseType;
                    // A null ReleaseType falls through to default and becomes UNKNOWN, as does any
                    // string not matched by a case.
                    switch (type)
                    {
                        case beta:
                            v.Type = GlobalEnumerations.NGPluginTypes.BETA;
                            break;
                        case custom:
                            v.Type = GlobalEnumerations.NGPluginTypes.CUSTOM;
                            break;
                        case none:
                            v.Type = GlobalEnumerations.NGPluginTypes.NONE;
                            break;
                        case standard:
                            v.Type = GlobalEnumerations.NGPluginTypes.STANDARD;
                            break;
                        case unknown:
                            v.Type = GlobalEnumerations.NGPluginTypes.UNKNOWN;
                            break;
                        case x_custom_beta:
                            v.Type = GlobalEnumerations.NGPluginTypes.X_CUSTOM_BETA;
                            break;
                        default:
                            v.Type = GlobalEnumerations.NGPluginTypes.UNKNOWN;
                            break;
                    }
                    v.Family = Result[i - 1].Family;
                    v.Firmware = Result[i - 1].Firmware;
                    // Size is always parsed, so an empty or null Size throws and fails the whole
                    // conversion; the fixed en-US culture with user overrides off makes parsing
                    // independent of the machine's regional settings.
                    v.Size = long.Parse(Result[i - 1].Size,
                                        new CultureInfo("en-us", false));

                    if (string.Empty != Result[i - 1].PluginSchemaVersion)
                    {
                        // Parsed with en-US, so "2.1" gives 2.1 even where the local decimal
                        // separator is a comma; an empty value leaves SchemaVersion unset.
                        v.SchemaVersion = double.Parse(Result[i - 1].PluginSchemaVersion,
                                                       new CultureInfo("en-us", false));
                    }
                    v.DownloadURL = Result[i - 1].DownloadURL;
                    splv.Add(v);
                }
                // Count equals Result.Length here, since every record either adds one item or
                // throws.
                if (splv.Count == 0)
                {
                    status = WebServiceQueryStatus.NOTAVAILABLE;
                }
                else
                {
                    status = WebServiceQueryStatus.AVAILABLE;
                }
                PluginsListAvailableEventArgs plae = new PluginsListAvailableEventArgs(this.wsmgr.threadKey, status,
                                                                                       splv);
                return plae;
            }
            catch (Exception ex)
            {
                // splv keeps the records converted before the failing one: with records at indices
                // 0 to 2, a bad Size at index 1 leaves only the index-2 plugin in the list
                // returned with FAILURE.
                status = WebServiceQueryStatus.FAILURE;
                PluginsListAvailableEventArgs plae = new PluginsListAvailableEventArgs(this.wsmgr.threadKey, status,
                                                                                       splv);
                this.wsmgr.Log(WebServiceManagerResource.Exception +
                               WebServiceManagerResource.Colon +
                               WebServiceManagerResource.CreatePluginList +
                               WebServiceManagerResource.Colon +
                               ex.Message);
                return plae;
            }
        }
    }
}
