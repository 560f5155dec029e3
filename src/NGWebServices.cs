/*
 * Runs web service queries and file downloads on background threads for one shared manager, and
 * reports their outcome through events. Each public query checks its input and raises
 * WebServiceQueryStartedEvent on the caller's thread. It then starts a thread on a
 * WebServiceMetods or DownloadItems object that holds a reference back to this instance. The
 * worker code uses the internal OnRaise methods, flags and properties to report results and to
 * read shared state. That state includes the download flags, cancelDownload, credentials, Url and
 * the availability flags polled by CheckServiceAvailability. Logging goes through one lock-guarded
 * listener and only writes once LogFilesFolder is set and LogEnabled is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Services;

namespace NGWebServiceManager
{
  /// <summary>
  /// A single instance is shared by every caller through GetWebServiceManager, so its events,
  /// flags, folders and credentials are common to all of them.
  /// </summary>
  public class WebServiceManager
  {
    #region Public Delegates

    /// <summary>
    /// Public handler types for the events that deliver query results and errors; the argument
    /// types carry each payload.
    /// </summary>
    public delegate void LanguageListAvailableEventHandler(Object sender, LanguageListAvailableEventArgs a);

    public delegate void OnErrorEventHandler(Object sender, ErrorEventArgs a);

    public delegate void PluginListAvailableEventHandler(Object sender, PluginsListAvailableEventArgs a);

    public delegate void URLAvailableEventHandler(Object sender, URLAvailableEventArgs a);

    public delegate void WebServiceQueryStartedEventHandler(Object sender, WebServiceQueryStartedEventArgs a);

    #endregion Public Delegates

    #region Private Fields

    /// <summary>
    /// Starts empty and is set through TempDownloadFolder, which empties or creates the folder
    /// before keeping the new path.
    /// </summary>
    private String tempDownloadFolder = string.Empty;

    /// <summary>
    /// Read only by CheckServiceAvailability, which multiplies it by 1000 for the timer interval,
    /// so the default 60 gives 60000 ms.
    /// </summary>
    private Int32 timeout = 60; // default in seconds

    private String logFilesFolder = string.Empty;

    /// <summary>
    /// Stored as given by SetServiceUrl, with no check; it is internal, so worker objects holding
    /// this instance can read it.
    /// </summary>
    internal String Url = string.Empty;

    private NG123ScanUpdates.NG123ScanUpdates s1 = new NG123ScanUpdates.NG123ScanUpdates();

    #endregion Private Fields

    #region Private constructor to create instance.

    /// <summary>
    /// Private so that instances come only from GetWebServiceManager; availability starts as false
    /// until a check reports otherwise.
    /// </summary>
    private WebServiceManager()
    {
      isServiceAvailable = false;
    }

    #endregion Private constructor to create instance.

    #region WebServiceQueryStarted Event

    /// <summary>
    /// The two list handler types are public because their events are public; the per-item and URL
    /// list handler types are private and back private events.
    /// </summary>
    public delegate void DownLoadListEventHandler(Object sender, DownLoadListEventArgs a);

    public delegate void DownloadListProgressEventHandler(Object sender, DownloadListProgressEventArgs a);

    private delegate void DownloadWebItemEventHandler(Object sender, DownloadWebItemEventArgs a);

    private delegate void DownloadWebItemProgressEventHandler(Object sender, DownloadWebItemProgressEventArgs a);

    private delegate void URLListAvailableEventHandler(Object sender, URLListAvailableEventArgs a);

    /// <summary>
    /// Raised on the caller's thread by every query method before its worker thread starts, so
    /// subscribers see the start before any result event.
    /// </summary>
    public event WebServiceQueryStartedEventHandler WebServiceQueryStartedEvent;

    /// <summary>
    /// The delegate is copied to a local before the null test, so an unsubscribe on another thread
    /// between test and call cannot leave a null to invoke. The log line is written only when a
    /// handler ran. Every OnRaise method below follows the same pattern.
    /// </summary>
    internal virtual void OnRaiseWebServiceQueryStartedEvent(WebServiceQueryStartedEventArgs e)
    {
      WebServiceQueryStartedEventHandler handler = WebServiceQueryStartedEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.WebServiceQueryStartedEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion WebServiceQueryStarted Event

    #region URLAvailable Event

    /// <summary>
    /// Private, so only code inside this class can subscribe; raising it with no subscriber does
    /// nothing and logs nothing.
    /// </summary>
    private event URLAvailableEventHandler URLAvailableEvent;

    internal virtual void OnRaiseURLAvailableEvent(URLAvailableEventArgs e)
    {
      URLAvailableEventHandler handler = URLAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.URLListAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion URLAvailable Event

    #region PluginListByModelAvailable Event

    /// <summary>
    /// Receives the result of GetPluginListByModel, which arrives from the worker thread rather
    /// than the caller's thread.
    /// </summary>
    public event PluginListAvailableEventHandler PluginListByModelAvailableEvent;

    internal virtual void OnRaisePluginListByModelAvailableEvent(PluginsListAvailableEventArgs e)
    {
      PluginListAvailableEventHandler handler = PluginListByModelAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.PluginListByModelAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion PluginListByModelAvailable Event

    #region PluginListByModelandFirmwareVersionAvailable Event

    /// <summary>
    /// Receives the result of GetPluginListByModelandFirmwareVersion, raised from its worker
    /// thread.
    /// </summary>
    public event PluginListAvailableEventHandler PluginListByModelandFirmwareVersionAvailableEvent;

    internal virtual void OnRaisePluginListByModelandFirmwareVersionAvailableEvent(PluginsListAvailableEventArgs e)
    {
      PluginListAvailableEventHandler handler = PluginListByModelandFirmwareVersionAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.PluginListByModelandFirmwareVersionAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion PluginListByModelandFirmwareVersionAvailable Event

    #region PluginListByFamilyAvailable Event

    /// <summary>
    /// Receives the result of GetPluginListByFamily, raised from its worker thread.
    /// </summary>
    public event PluginListAvailableEventHandler PluginListByFamilyAvailableEvent;

    internal virtual void OnRaisePluginListByFamilyAvailableEvent(PluginsListAvailableEventArgs e)
    {
      PluginListAvailableEventHandler handler = PluginListByFamilyAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.PluginListByFamilyAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion PluginListByFamilyAvailable Event

    #region AppUpdateManifestURLAvailable Event

    /// <summary>
    /// Receives the result of GetAppUpdateManifestFileURL, raised from its worker thread.
    /// </summary>
    public event URLAvailableEventHandler AppUpdateManifestURLAvailableEvent;

    internal virtual void OnRaiseAppUpdateManifestURLAvailableEvent(URLAvailableEventArgs e)
    {
      URLAvailableEventHandler handler = AppUpdateManifestURLAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.AppUpdateManifestURLAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion AppUpdateManifestURLAvailable Event

    #region URLListAvailable Event

    /// <summary>
    /// Private, so only code inside this class can subscribe; it logs only when a handler ran.
    /// </summary>
    private event URLListAvailableEventHandler URLListAvailableEvent;

    internal virtual void OnRaiseURLListAvailableEvent(URLListAvailableEventArgs e)
    {
      URLListAvailableEventHandler handler = URLListAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.URLListAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion URLListAvailable Event

    #region AllPluginsListAvailable Event.

    /// <summary>
    /// Receives the result of GetAllPlugins, raised from its worker thread.
    /// </summary>
    public event WebServiceManager.PluginListAvailableEventHandler AllPluginsListAvailableEvent;

    internal virtual void OnRaiseAllPluginsListAvailableEvent(PluginsListAvailableEventArgs e)
    {
      PluginListAvailableEventHandler handler = AllPluginsListAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.AllPluginsListAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion AllPluginsListAvailable Event.

    #region LanguageListAvailable Event.

    /// <summary>
    /// Receives the result of GetLanguageList, raised from its worker thread.
    /// </summary>
    public event WebServiceManager.LanguageListAvailableEventHandler LanguageListAvailableEvent;

    internal virtual void OnRaiseLanguageListAvailableEvent(LanguageListAvailableEventArgs e)
    {
      LanguageListAvailableEventHandler handler = LanguageListAvailableEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.LanguageListAvailableEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion LanguageListAvailable Event.

    #region DownLoadWebItem Event.

    /// <summary>
    /// Private per-item download event; as with the other raisers, no subscriber means no call and
    /// no log line.
    /// </summary>
    private event DownloadWebItemEventHandler DownloadWebItemEvent;

    internal virtual void OnRaiseDownloadWebItemEvent(DownloadWebItemEventArgs e)
    {
      DownloadWebItemEventHandler handler = DownloadWebItemEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.DownloadWebItemEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion DownLoadWebItem Event.

    #region DownLoadWebItemProgress Event.

    /// <summary>
    /// Private per-item progress event with the same copy-then-invoke pattern as the others.
    /// </summary>
    private event DownloadWebItemProgressEventHandler DownloadWebItemProgressEvent;

    internal virtual void OnRaiseDownloadWebItemProgressEvent(DownloadWebItemProgressEventArgs e)
    {
      DownloadWebItemProgressEventHandler handler = DownloadWebItemProgressEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.DownloadWebItemProgressEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion DownLoadWebItemProgress Event.

    #region DownLoadList Event.

    /// <summary>
    /// Public list download event raised through OnRaiseDownLoadListEvent by the list worker.
    /// </summary>
    public event DownLoadListEventHandler DownLoadListEvent;

    internal virtual void OnRaiseDownLoadListEvent(DownLoadListEventArgs e)
    {
      DownLoadListEventHandler handler = DownLoadListEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.DownLoadListEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion DownLoadList Event.

    #region DownLoadListProgress Event.

    /// <summary>
    /// Public progress event for a list download; handlers run on the raising thread, not on the
    /// caller's.
    /// </summary>
    public event DownloadListProgressEventHandler DownloadListProgressEvent;

    internal virtual void OnRaiseDownloadListProgressEvent(DownloadListProgressEventArgs e)
    {
      DownloadListProgressEventHandler handler = DownloadListProgressEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.DownloadListProgressEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion DownLoadListProgress Event.

    #region Error Event.

    /// <summary>
    /// Public error channel; as with the other events, nothing is logged when no handler is
    /// attached.
    /// </summary>
    public event OnErrorEventHandler ErrorEvent;

    /// <summary>
    /// Named OnErrorEvent rather than OnRaise..., but it follows the same copy, test, invoke and
    /// log steps.
    /// </summary>
    internal virtual void OnErrorEvent(ErrorEventArgs e)
    {
      OnErrorEventHandler handler = ErrorEvent;
      if (handler != null)
      {
        handler(this, e);
        Log(WebServiceManagerResource.ErrorEvent + WebServiceManagerResource.Colon + WebServiceManagerResource.EventFired);
      }
    }

    #endregion Error Event.

    #region Boolean Status Variables in Thread class

    /// <summary>
    /// This class only reads this flag; while it is true every DownloadList overload returns false.
    /// </summary>
    internal Boolean isDownloadURLInProgress = false;

    /// <summary>
    /// This class only sets it to true, at the start of a list run; while it stays true every
    /// DownloadList overload refuses and IsDownloadinProgress returns true.
    /// </summary>
    internal Boolean isDownloadListInProgress = false;

    /// <summary>
    /// Set by CancelDownloads and cleared at the start of each list run; it is internal so the
    /// download worker can read it.
    /// </summary>
    internal Boolean cancelDownload = false;

    /// <summary>
    /// Holds the thread of the most recent list run and is replaced by each accepted DownloadList
    /// call.
    /// </summary>
    private System.Threading.Thread downloadListThread;

    #endregion Boolean Status Variables in Thread class

    #region Private data members

    /// <summary>
    /// Null until AuthenticateServer is called; each call replaces it.
    /// </summary>
    internal System.Net.NetworkCredential credentials;

    public Boolean isAborted;
    /// <summary>
    /// Passed into every WebServiceQueryStartedEventArgs built here; this class never changes it
    /// from 0.
    /// </summary>
    internal Int32 threadKey = 0;

    /// <summary>
    /// Null until the LogFilesFolder setter succeeds, and Log writes nothing while it is null.
    /// </summary>
    private System.Diagnostics.TextWriterTraceListener Logger;

    #endregion Private data members

    #region public methods Implementation

    #region GetPluginListByModel

    /// <summary>
    /// Starts an asynchronous query and returns at once; the plug-in list arrives later through
    /// PluginListByModelAvailableEvent.
    /// </summary>
    public void GetPluginListByModel(String Model)
    {
      try
      {
        // Only the empty string is refused; a null Model is not equal to string.Empty and passes
        // on to the worker.
        if (string.Empty == Model)
        {
          throw new WebServiceManagerExceptions(WebServiceManagerResource.Invalidinput);
        }

        // The started event is raised before the worker exists, so a handler that throws here
        // stops the query and the exception reaches the catch below.
        WebServiceQueryStartedEventArgs e = new WebServiceQueryStartedEventArgs(threadKey, WebServiceQueryStatus.STARTED_QUERY);
        OnRaiseWebServiceQueryStartedEvent(e);

        WebServiceMetods wbsMethod = new WebServiceMetods(this);

        PluginInArgs pArgs = new PluginInArgs();
        pArgs.Model = Model;
        // A by-model query sends an empty firmware version rather than leaving the field null.
        pArgs.FirmwareVersion = string.Empty;

        // The arguments travel to the worker as the object given to Thread.Start, so the worker
        // receives this PluginInArgs instance.
        System.Threading.ParameterizedThreadStart threadStart = new System.Threading.ParameterizedThreadStart(wbsMethod.wsGetPluginsByModel);
        System.Threading.Thread thread = new System.Threading.Thread(threadStart);
        thread.Name = "C4U:Get Plug-ins by model";
        // A background thread does not keep the process alive if the application exits while the
        // query is pending.
        thread.IsBackground = true;
        thread.Start(pArgs);
        Log(WebServiceManagerResource.GetPluginListByModel + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToCallWebServiceMethodWasCraeted);
      }
      catch (Exception e)
      {
        // Unlike the other query methods, this one logs the failure before rethrowing it to the
        // caller.
        Log(WebServiceManagerResource.Exception + WebServiceManagerResource.Colon +
          WebServiceManagerResource.GetPluginListByModel + WebServiceManagerResource.Colon +
          e.Message);
        throw e;
      }
    }

    #endregion GetPluginListByModel

    #region GetPluginsbyModelandFirmwareVersion

    public void GetPluginListByModelandFirmwareVersion(String Model, String FirmwareVersion)
    {
      try
      {
        // Both values must be non-empty; an empty one in either throws before any event is raised
        // or thread is started.
        if ((string.Empty == Model) || (String.Empty == FirmwareVersion))
        {
          throw new WebServiceManagerExceptions(WebServiceManagerResource.Invalidinput);
        }
        WebServiceQueryStartedEventArgs e = new WebServiceQueryStartedEventArgs(threadKey, WebServiceQueryStatus.STARTED_QUERY);
        OnRaiseWebServiceQueryStartedEvent(e);
        WebServiceMetods wbsMethod = new WebServiceMetods(this);

        // Model and firmware version both go to the worker in one PluginInArgs object.
        PluginInArgs pArgs = new PluginInArgs();
        pArgs.Model = Model;
        pArgs.FirmwareVersion = FirmwareVersion;
        System.Threading.ParameterizedThreadStart threadStart = new System.Threading.ParameterizedThreadStart(wbsMethod.wsGetbyModelandFirmwareVersion);
        System.Threading.Thread thread = new System.Threading.Thread(threadStart);
        thread.IsBackground = true;
        thread.Name = "C4U:Get by model and firmware version";
        thread.Start(pArgs);
        Log(WebServiceManagerResource.GetPluginListByModelandFirmwareVersion +
          WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToCallWebServiceMethodWasCraeted);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    #endregion GetPluginsbyModelandFirmwareVersion

    #region GetPluginListbyFamily

    /// <summary>
    /// Starts an asynchronous family query whose result comes through
    /// PluginListByFamilyAvailableEvent.
    /// </summary>
    public void GetPluginListByFamily(String Family)
    {
      try
      {
        if ((string.Empty == Family))
        {
          throw new WebServiceManagerExceptions(WebServiceManagerResource.FamilyIsNotGiven);
        }
        WebServiceQueryStartedEventArgs e = new WebServiceQueryStartedEventArgs(threadKey, WebServiceQueryStatus.STARTED_QUERY);
        OnRaiseWebServiceQueryStartedEvent(e);
        WebServiceMetods wbsMethod = new WebServiceMetods(this);
        // Only Family is set here; Model and FirmwareVersion stay null in this argument object.
        PluginInArgs pArgs = new PluginInArgs();
        pArgs.Family = Family;
        System.Threading.ParameterizedThreadStart threadStart = new System.Threading.ParameterizedThreadStart(wbsMethod.wsGetbyFamily);
        // This thread is neither named nor marked as background, so a pending family query keeps
        // the process alive until its worker returns.
        System.Threading.Thread thread = new System.Threading.Thread(threadStart);
        thread.Start(pArgs);
        Log(WebServiceManagerResource.GetPluginListByFamily + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToCallWebServiceMethodWasCraeted);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    #endregion GetPluginListbyFamily

    #region GetAllPlugins

    /// <summary>
    /// Needs no input, so it uses a parameterless ThreadStart and passes nothing to the worker.
    /// </summary>
    public void GetAllPlugins()
    {
      try
      {
        WebServiceQueryStartedEventArgs e = new WebServiceQueryStartedEventArgs(threadKey, WebServiceQueryStatus.STARTED_QUERY);
        OnRaiseWebServiceQueryStartedEvent(e);
        WebServiceMetods wbsMethod = new WebServiceMetods(this);

        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(wbsMethod.wsGetAllPlugins);
        System.Threading.Thread thread = new System.Threading.Thread(threadStart);
        thread.Name = "C4U:Get All Plugins";
        thread.IsBackground = true;
        thread.Start();
        Log(WebServiceManagerResource.GetAllPlugins + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToCallWebServiceMethodWasCraeted);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    #endregion GetAllPlugins

    #region GetLanguageList

    /// <summary>
    /// Same flow as GetAllPlugins: started event, background worker, result through
    /// LanguageListAvailableEvent.
    /// </summary>
    public void GetLanguageList()
    {
      try
      {
        WebServiceQueryStartedEventArgs e = new WebServiceQueryStartedEventArgs(threadKey, WebServiceQueryStatus.STARTED_QUERY);
        OnRaiseWebServiceQueryStartedEvent(e);
        WebServiceMetods wbsMethod = new WebServiceMetods(this);
        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(wbsMethod.wsGetLanguageList);
        System.Threading.Thread thread = new System.Threading.Thread(threadStart);
        thread.IsBackground = true;
        thread.Name = "C4U:Get Language List";
        thread.Start();
        Log(WebServiceManagerResource.GetLanguageList + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToCallWebServiceMethodWasCraeted);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    #endregion GetLanguageList

    #region GetAppUpdateManifestFileURL

    /// <summary>
    /// Same flow again; the manifest location is delivered through
    /// AppUpdateManifestURLAvailableEvent.
    /// </summary>
    public void GetAppUpdateManifestFileURL()
    {
      try
      {
        WebServiceQueryStartedEventArgs e = new WebServiceQueryStartedEventArgs(threadKey, WebServiceQueryStatus.STARTED_QUERY);
        OnRaiseWebServiceQueryStartedEvent(e);
        WebServiceMetods wbsMethod = new WebServiceMetods(this);
        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(wbsMethod.wsGetAppUpdateManifestFileURL);
        System.Threading.Thread thread = new System.Threading.Thread(threadStart);
        thread.IsBackground = true;
        thread.Name = "C4U:Get App Updates Manifest";
        thread.Start();
        Log(WebServiceManagerResource.GetAppUpdateManifestFileURL + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToCallWebServiceMethodWasCraeted);
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    #endregion GetAppUpdateManifestFileURL

    #region DownloadList

    /// <summary>
    /// This method shall not be called in unchecked exception section.
    /// Method shall be called iin try catch block
    /// because it could throw unchecked execption if any of the
    /// input file in filelist is null or of zero length
    /// </summary>
    /// <param name="SorceTargetURLPairs"></param>
    public Boolean DownloadList(Dictionary<String, String> SorceTargetURLPairs, Int64 ListSize)
    {
      // Returns false instead of throwing when a run is already active or the size is not
      // positive; true only means the worker thread was started, not that any file arrived.
      try
      {
        // A list run or a single URL download in progress blocks a new list, so only one download
        // job runs at a time.
        if ((isDownloadURLInProgress == true) || (isDownloadListInProgress == true))
        {
          return false;
        }

        // A known total size must be positive; for example ListSize 0 or -1 returns false and no
        // thread is started.
        if (ListSize <= 0)
        {
          return false;
        }
        // Cleared before the new run starts, so a cancel from a previous run does not stop this
        // one. The run is marked here, before its worker starts, so a call right after this one
        // is refused too.
        this.cancelDownload = false;
        this.isDownloadListInProgress = true;
        DownloadItems downloadItems = new DownloadItems();
        downloadItems.wmgr = this;
        // Dictionary Keys and Values enumerate in matching order, so index i of the source list
        // pairs with index i of the target list.
        downloadItems.urlList = SorceTargetURLPairs.Keys.ToList<String>();
        downloadItems.targetUrlList = SorceTargetURLPairs.Values.ToList<String>();
        downloadItems.IsTargetURLsGiven = true;
        // Passing the total size and setting IsPackageSizeGiven tells the worker that the overall
        // size is known in advance.
        downloadItems.listSize = ListSize;
        downloadItems.IsPackageSizeGiven = true;
        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(downloadItems.dwDownloadList);
        // The field is overwritten here, so it always refers to the newest list thread.
        downloadListThread = new System.Threading.Thread(threadStart);
        downloadListThread.IsBackground = true;
        downloadListThread.Name = "C4U: Download List";
        downloadListThread.Start();
        Log(WebServiceManagerResource.DownloadListByDictionary + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToHandleDownloadWasCraeted);
        return true;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Same as the sized dictionary overload, but with no size check; IsPackageSizeGiven is false
    /// and listSize is left at its default.
    /// </summary>
    public Boolean DownloadList(Dictionary<String, String> SorceTargetURLPairs)
    {
      try
      {
        if ((isDownloadURLInProgress == true) || (isDownloadListInProgress == true))
        {
          return false;
        }

        this.cancelDownload = false;
        this.isDownloadListInProgress = true;
        DownloadItems downloadItems = new DownloadItems();
        downloadItems.wmgr = this;
        downloadItems.urlList = SorceTargetURLPairs.Keys.ToList<String>();
        downloadItems.targetUrlList = SorceTargetURLPairs.Values.ToList<String>();
        downloadItems.IsTargetURLsGiven = true;
        downloadItems.IsPackageSizeGiven = false;
        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(downloadItems.dwDownloadList);
        downloadListThread = new System.Threading.Thread(threadStart);
        downloadListThread.IsBackground = true;
        downloadListThread.Name = "C4U: Download List";
        downloadListThread.Start();
        Log(WebServiceManagerResource.DownloadListByDictionary + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToHandleDownloadWasCraeted);
        return true;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// A plain URL list has no targets, so IsTargetURLsGiven is false and targetUrlList is not set.
    /// </summary>
    public Boolean DownloadList(List<String> UrlList, Int64 ListSize)
    {
      try
      {
        if ((isDownloadURLInProgress == true) || (isDownloadListInProgress == true))
        {
          return false;
        }

        if (ListSize <= 0)
        {
          return false;
        }

        this.cancelDownload = false;
        this.isDownloadListInProgress = true;
        DownloadItems downloadItems = new DownloadItems();
        downloadItems.wmgr = this;
        // The caller's list object itself is handed to the worker, not a copy, so later changes by
        // the caller are visible to the download thread.
        downloadItems.urlList = UrlList;
        downloadItems.IsTargetURLsGiven = false;
        downloadItems.listSize = ListSize;
        downloadItems.IsPackageSizeGiven = true;
        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(downloadItems.dwDownloadList);
        downloadListThread = new System.Threading.Thread(threadStart);
        downloadListThread.IsBackground = true;
        downloadListThread.Name = "C4U: Download List";
        downloadListThread.Start();
        Log(WebServiceManagerResource.DownloadListByList + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToHandleDownloadWasCraeted);
        return true;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// The simplest overload: no targets and no size, so both flags handed to the worker are false.
    /// </summary>
    public Boolean DownloadList(List<String> UrlList)
    {
      try
      {
        if ((isDownloadURLInProgress == true) || (isDownloadListInProgress == true))
        {
          return false;
        }

        this.cancelDownload = false;
        this.isDownloadListInProgress = true;
        DownloadItems downloadItems = new DownloadItems();
        downloadItems.wmgr = this;
        downloadItems.urlList = UrlList;
        downloadItems.IsTargetURLsGiven = false;
        downloadItems.IsPackageSizeGiven = false;
        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(downloadItems.dwDownloadList);
        downloadListThread = new System.Threading.Thread(threadStart);
        downloadListThread.IsBackground = true;
        downloadListThread.Name = "C4U: Download List";
        downloadListThread.Start();
        Log(WebServiceManagerResource.DownloadListByList + WebServiceManagerResource.Colon +
          WebServiceManagerResource.ThreadToHandleDownloadWasCraeted);
        return true;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    #endregion DownloadList

    #region IsDownlaodinProgress

    /// <summary>
    /// True while either a list run or a single URL download is marked active; every call writes a
    /// log line.
    /// </summary>
    public Boolean IsDownloadinProgress()
    {
      Log(WebServiceManagerResource.IsDownloadinProgress);
      return isDownloadURLInProgress || isDownloadListInProgress;
    }

    #endregion IsDownlaodinProgress

    #region AuthenticateServer

    /// <summary>
    /// Only stores the pair as a NetworkCredential; no request is made and nothing is checked here.
    /// </summary>
    public void AuthenticateServer(String UserName, String Password)
    {
      Log(WebServiceManagerResource.AuthenticateServer);
      this.credentials = new System.Net.NetworkCredential(UserName, Password);
    }

    #endregion AuthenticateServer

    #region SetServiceUrl

    /// <summary>
    /// Stores the URL exactly as given; the next queries read whatever value is current when their
    /// workers run.
    /// </summary>
    public void SetServiceUrl(String url)
    {
      this.Url = url;
      Log(WebServiceManagerResource.SetServiceUrl);
    }

    #endregion SetServiceUrl

    #region CheckServiceAvailability

    /// <summary>
    /// Blocks the caller until the worker reports or the timeout passes. The worker has to set
    /// IsServiceAvailable before IsServiceAvailableStatusChanged, because the loop returns the
    /// availability value as soon as it sees the change flag.
    /// </summary>
    public Boolean CheckServiceAvailability()
    {
      Log(WebServiceManagerResource.CheckServiceAvailability);
      System.Timers.Timer aTimer = new System.Timers.Timer();
      System.Threading.Thread thread = null;
      try
      {
        // All three flags are reset first, so a result or timeout left over from an earlier check
        // cannot end this one.
        this.isServiceAvailable = false;
        this.isServiceAvailableStatusChanged = false;
        timerElapsed = false;
        WebServiceMetods wbsMethod = new WebServiceMetods(this);
        System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(wbsMethod.wsCheckServiceAvailability);
        thread = new System.Threading.Thread(threadStart);
        thread.IsBackground = true;
        thread.Name = "C4U:Check Service Availability";
        thread.Start();
        // Hook up the Elapsed event for the timer.
        aTimer.AutoReset = true;
        // Seconds become milliseconds; a TimeOut of zero or below makes this assignment throw, and
        // the catch then returns false.
        aTimer.Interval = (timeout * 1000);
        aTimer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
        aTimer.Enabled = true;
        while (true)
        {
          // The timeout is tested before the status, so if both are set by the same poll the call
          // returns false.
          if (this.timerElapsed == true)
          {
            return false;
          }
          else if (this.isServiceAvailableStatusChanged == true)
          {
            return this.isServiceAvailable;
          }
          else
          {
            // Polls every 100 ms, so the default 60 second timeout allows about 600 polls before
            // giving up.
            System.Threading.Thread.Sleep(100); /*wait for call back method to be called within this time*/
          }
        }
      }
      catch
      {
        // Any failure while starting the worker or the timer is reported as "not available" rather
        // than thrown.
        return false;
      }
      finally
      {
        // The timer is stopped and disposed on every exit path, so no Elapsed callback outlives
        // this call, and the check's own worker is aborted should it still wait for the service.
        aTimer.Enabled = false;
        aTimer.Dispose();
        if (thread != null)
        {
          thread.Abort();
        }
      }
    }

    /// <summary>
    /// Runs on a timer thread and only raises the flag that the polling loop above reads.
    /// </summary>
    private void timer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
    {
      timerElapsed = true;
    }

    #endregion CheckServiceAvailability

    #region public properties

    #region TempDownloadFolder

    /// <summary>
    /// Setting a folder deletes every file and subfolder already in it, so it must never point at a
    /// folder whose contents are needed.
    /// </summary>
    public String TempDownloadFolder
    {
      get
      {
        return tempDownloadFolder;
      }
      set
      {
        String oldFolder = tempDownloadFolder;
        try
        {
          DirectoryInfo directoryInfo;
          // A null value throws here. The catch below logs it, and the folder stays as it was,
          // as it does when the new folder cannot be created or emptied.
          if (string.Empty == value.ToString())
          {
            // An empty value selects a fixed subfolder under the system temp path, built from the
            // resource separator and folder name.
            tempDownloadFolder = Path.GetTempPath() + WebServiceManagerResource.ForwardSlash +
              WebServiceManagerResource.TempFolder;
            directoryInfo = new DirectoryInfo(tempDownloadFolder);
          }
          else
          {
            tempDownloadFolder = value.ToString();
            directoryInfo = new DirectoryInfo(tempDownloadFolder);
          }
          if (directoryInfo.Exists == true)
          {
            FileInfo[] oldFiles = directoryInfo.GetFiles();
            DirectoryInfo[] oldDirs = directoryInfo.GetDirectories();
            // Files go first, then each subfolder is deleted recursively; if a delete fails
            // partway, the earlier deletions stay done and the path reverts to the old folder.
            foreach (FileInfo file in oldFiles)
            {
              file.Delete();
            }
            foreach (DirectoryInfo dir in oldDirs)
            {
              dir.Delete(true);
            }
          }
          else
          {
            // A missing folder is created, including any missing parent folders.
            directoryInfo.Create();
          }
          Log(WebServiceManagerResource.TempDownloadFolder + WebServiceManagerResource.Colon +
            WebServiceManagerResource.Set);
        }
        catch (Exception e)
        {
          // Restores the previous path so the property never keeps a folder that could not be
          // prepared.
          tempDownloadFolder = oldFolder;
          Log(WebServiceManagerResource.TempDownloadFolder + WebServiceManagerResource.Colon +
            WebServiceManagerResource.Set + WebServiceManagerResource.Failed +
            WebServiceManagerResource.Colon + e.Message);
        }
      }
    }

    #endregion TempDownloadFolder

    #region TimeOut

    /// <summary>
    /// Timeout in seconds for CheckServiceAvailability only; it has no effect on queries or
    /// downloads.
    /// </summary>
    public Int32 TimeOut
    {
      set
      {
        this.timeout = value;
      }
      get
      {
        return this.timeout;
      }
    }

    #endregion TimeOut

    #region IsServiceAvailable

    /// <summary>
    /// Internal so the availability worker can report its result; CheckServiceAvailability resets
    /// it to false before each check.
    /// </summary>
    internal Boolean IsServiceAvailable
    {
      set
      {
        this.isServiceAvailable = value;
      }
      get
      {
        return this.isServiceAvailable;
      }
    }

    #endregion IsServiceAvailable

    #region IsServiceAvailableStatusChanged property

    /// <summary>
    /// The worker sets this after IsServiceAvailable to signal that the result is ready for the
    /// polling loop.
    /// </summary>
    internal Boolean IsServiceAvailableStatusChanged
    {
      set
      {
        this.isServiceAvailableStatusChanged = value;
      }
      get
      {
        return this.isServiceAvailableStatusChanged;
      }
    }

    #endregion IsServiceAvailableStatusChanged property

    #region CancelDownloads

    /// <summary>
    /// Only raises the flag and always returns true; stopping is up to the download worker, and the
    /// next DownloadList call clears the flag again.
    /// </summary>
    public Boolean CancelDownloads()
    {
      Log(WebServiceManagerResource.CancelDownloads);
      this.cancelDownload = true;
      return true;
    }

    #endregion CancelDownloads

    #region LogFilesFolder

    /// <summary>
    /// An empty value picks the same temp subfolder as TempDownloadFolder. An existing folder keeps
    /// its contents, and a missing one is created.
    /// </summary>
    public String LogFilesFolder
    {
      get
      {
        return logFilesFolder;
      }
      set
      {
        try
        {
          DirectoryInfo directoryInfo;
          if (string.Empty == value.ToString())
          {
            this.logFilesFolder = Path.GetTempPath() + WebServiceManagerResource.ForwardSlash +
              WebServiceManagerResource.TempFolder;
            directoryInfo = new DirectoryInfo(logFilesFolder);
          }
          else
          {
            logFilesFolder = value.ToString();
            directoryInfo = new DirectoryInfo(logFilesFolder);
          }
          if (directoryInfo.Exists == true)
          {
            tempDownloadFolder = TempDownloadFolder;
          }
          else
          {
            directoryInfo.Create();
          }
          // A new listener is built on a file inside the folder, and from then on Log can write
          // once LogEnabled is also true.
          Logger = new System.Diagnostics.TextWriterTraceListener(
            LogFilesFolder +
            WebServiceManagerResource.ForwardSlash +
            WebServiceManagerResource.WebServiceManagerLogFile);
          Log(WebServiceManagerResource.LogFilesFolder + WebServiceManagerResource.Colon +
            WebServiceManagerResource.Set);
        }
        catch (Exception e)
        {
          Log(WebServiceManagerResource.LogFilesFolder + WebServiceManagerResource.Colon +
            WebServiceManagerResource.Set + WebServiceManagerResource.Failed +
            WebServiceManagerResource.Colon + e.Message);
        }
      }
    }

    #endregion LogFilesFolder

    #region LogEnabled

    /// <summary>
    /// Off by default; turning it on writes nothing until LogFilesFolder has also created a
    /// listener.
    /// </summary>
    public Boolean LogEnabled
    {
      get
      {
        return logEnabled;
      }
      set
      {
        logEnabled = value;
      }
    }

    #endregion LogEnabled

    #region TimerElapsed

    /// <summary>
    /// Read-only view of the timeout flag that timer_Elapsed sets during an availability check.
    /// </summary>
    internal Boolean TimerElapsed
    {
      get
      {
        return timerElapsed;
      }
    }

    #endregion TimerElapsed

    #endregion public properties

    #endregion public methods Implementation

    /// <summary>
    /// Written by the availability worker through IsServiceAvailable and read by
    /// CheckServiceAvailability when it returns.
    /// </summary>
    private Boolean isServiceAvailable;

    private Boolean isServiceAvailableStatusChanged;

    /// <summary>
    /// Checked inside Log together with Logger on every message.
    /// </summary>
    private Boolean logEnabled=false;

    /// <summary>
    /// Set by the timer callback and cleared at the start of each availability check.
    /// </summary>
    private Boolean timerElapsed = false;

    /// <summary>
    /// The time is taken before the lock, so a message that waits for the lock still carries the
    /// moment it was logged.
    /// </summary>
    internal void Log(String Message)
    {
      DateTime time = DateTime.Now;
      // Nothing is written unless a log folder has been set and LogEnabled is true. The time stamp
      // uses local time.
      // The caller's thread and the worker threads log through one listener, one at a time.
      lock (logLock)
      {
        if (Logger != null && logEnabled)
        {
          // Each message is one line with a bracketed time stamp, flushed and followed by Close on
          // the listener.
          Logger.WriteLine(("[" + time.ToString() + "]: " + Message));
          Logger.Flush();
          Logger.Close();
        }
      }
    }

    /// <summary>
    /// Per-instance lock object; with a single instance it orders all log writes in the process.
    /// </summary>
    private readonly Object logLock = new Object();

    private static WebServiceManager instance;

    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static WebServiceManager GetWebServiceManager()
    {
      if (instance == null)
      {
        instance = new WebServiceManager();
        return instance;
      }
      else
      {
        return instance;
      }
    }

  }

  /// <summary>
  /// Thrown by the query methods when a required input is empty, with its message taken from the
  /// resource text.
  /// </summary>
  public class WebServiceManagerExceptions : Exception
  {
    public WebServiceManagerExceptions()
      : base()
    {
    }

    public WebServiceManagerExceptions(string message)
      : base(message)
    {
    }
  }

  #region PluginInArgs

  /// <summary>
  /// Carries query input to a worker thread as a plain object; which fields are filled depends on
  /// the query that builds it.
  /// </summary>
  class PluginInArgs
  {
    public String Model;
    public String FirmwareVersion;
    public String Family;

    public PluginInArgs()
    {
    }
  }

  #endregion PluginInArgs

  #region CategoryInArgs

  /// <summary>
  /// Holds a category name and a version as plain public fields with a parameterless constructor.
  /// </summary>
  class CategoryInArgs
  {
    public String CategoryName;
    public String Version;

    public CategoryInArgs()
    {
    }
  }

  #endregion CategoryInArgs

}
