using System;
using System.Collections.Generic;
using NGSolutionGlobals;

namespace NGWebServiceManager
{
    //Query URL is available. Status tells whether the query was successful or not.
    /// <summary>
    /// Event raised when Query URL is available.
    /// </summary>
    public class URLAvailableEventArgs : EventArgs
    {
        /// <summary>
        /// Key in every argument class here identifies the thread of the web service call that
        /// raised it, so handlers shared by several calls can tell them apart. Values are stored as
        /// passed and none are checked for null.
        /// </summary>
        WebServiceQueryStatus uRLAvailableStatus;
        string availableURL;
        int keythis;
        /// <summary>
        /// Event raised when Query URL is available.
        /// </summary>
        /// <param name="key">instance of the thread of webservice call</param>
        /// <param name="status">Web Service Query status</param> 
        /// <param name="availableURL">Available URL</param>
        public URLAvailableEventArgs(int key, WebServiceQueryStatus status, string availableURL)
        {
            uRLAvailableStatus = status;
            this.availableURL = availableURL;
            keythis = key;
        }
        /// <summary>
        /// Gets the Web Service Query status
        /// </summary>
        public WebServiceQueryStatus URLAvailableStatus
        {
            get
            {
                return uRLAvailableStatus;
            }
        }
        /// <summary>
        /// Gets the available URL
        /// </summary>
        public string AvailableURL
        {
            get
            {
                return availableURL;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }

    //URL list is available. Status tells whether the query was successful or not.
    /// <summary>
    /// Event raised when urllist is available
    /// </summary>
    public class URLListAvailableEventArgs : EventArgs
    {
        WebServiceQueryStatus status;
        List<string> urlList;
        int keythis;
        /// <summary>
        /// Event raised when urllist is available.
        /// </summary>
        /// <param name="key">instance of the thread of webservice call</param>
        /// <param name="query_status">Web Service Query status</param> 
        public URLListAvailableEventArgs(int key, WebServiceQueryStatus query_status, List<string> urllist)
        {
            status = query_status;
            // The list is kept by reference, so changes the raiser makes after raising show
            // through UrlList.
            urlList = urllist;
            keythis = key;
        }
        /// <summary>
        /// Gets the Web Service Query status
        /// </summary>
        public WebServiceQueryStatus Status
        {
            get
            {
                return status;
            }
        }
        /// <summary>
        /// Gets the URL List
        /// </summary>
        public List<string> UrlList
        {
            get
            {
                return urlList;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }
    //Query status tells whether the query has sucessfully begun or not.
    /// <summary>
    /// Event raised when web service query is started
    /// </summary>
    public class WebServiceQueryStartedEventArgs : EventArgs
    {
        WebServiceQueryStatus status;
        int keythis;
        /// <summary>
        /// Event raised when web service query is started
        /// </summary>
        /// <param name="key">instance of the thread of webservice call</param>
        /// <param name="query_status">Web Service Query status</param>
        public WebServiceQueryStartedEventArgs(int key, WebServiceQueryStatus query_status)
        {
            status = query_status;
            keythis = key;
        }
        /// <summary>
        /// Gets the Web Service Query status
        /// </summary>
        public WebServiceQueryStatus Status
        {
            get
            {
                return status;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }

    /// <summary>
    /// Event raised when model list is available
    /// </summary>
    public class ModelListAvailableEventArgs : EventArgs
    {
        WebServiceQueryStatus status;
        List<string> modelList;
        int keythis;
        /// <summary>
        /// Event raised when model list is available
        /// </summary>
        /// <param name="key">instance of the thread of webservice call</param>
        /// <param name="query_status">Web Service Query status</param>
        /// <param name="modellist">Model List</param>
        public ModelListAvailableEventArgs(int key, WebServiceQueryStatus query_status, List<string> modellist)
        {
            status = query_status;
            // Kept by reference, as in URLListAvailableEventArgs.
            modelList = modellist;
            keythis = key;
        }
        /// <summary>
        /// Gets the Web Service Query status
        /// </summary>
        public WebServiceQueryStatus Status
        {
            get
            {
                return status;
            }
        }
        /// <summary>
        /// Gets the Model List
        /// </summary>
        public List<string> ModelList
        {
            get
            {
                return modelList;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }

    /// <summary>
    /// Event raised when Plugin List is available
    /// </summary>
    public class PluginsListAvailableEventArgs : EventArgs
    {
        /// <summary>
        /// Exposed through the uRLAvailableStatus property below.
        /// </summary>
        WebServiceQueryStatus URLAvailableStatus;
        List<ScannerPlugInVersion> pluginVersionList;
        int keythis;       
        /// <summary>
        /// Event raised when Plugin List is available.
        /// </summary>
        /// <param name="key">instance of the thread of webservice call</param>
        /// <param name="status">Web Service Query status</param> 
        /// <param name="pluginversionlist">Scanner Plugin Version List</param>
        public PluginsListAvailableEventArgs(int key, WebServiceQueryStatus status, List<ScannerPlugInVersion> pluginversionlist)
        {
            URLAvailableStatus = status;
            // Kept by reference; a null list stays null.
            pluginVersionList = pluginversionlist;
            keythis = key;
        }
        /// <summary>
        /// Gets the Web Service Query status
        /// </summary>
        public WebServiceQueryStatus uRLAvailableStatus
        {
            get
            {
                return URLAvailableStatus;
            }
        }
        /// <summary>
        /// Gets the ScannerPlugInVersion list
        /// </summary>
        public List<ScannerPlugInVersion> PluginVersionList
        {
            get
            {
                return pluginVersionList;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }

    /// <summary>
    /// Event raised when Language List is available
    /// </summary>
    public class LanguageListAvailableEventArgs : EventArgs
    {
         WebServiceQueryStatus status;
        int keythis;
        /// <summary>
        /// The constructor replaces this empty dictionary with its argument, so a null argument
        /// leaves LanguageList null rather than empty.
        /// </summary>
        Dictionary<string, string> languageList = new Dictionary<string, string>();
        /// <summary>
        /// Event raised when Language List is available
        /// </summary>
        /// <param name="key">instance of the thread of webservice call</param>
        /// <param name="query_status">Web Service Query status</param>
        /// <param name="languagelist">Language List</param>
        public LanguageListAvailableEventArgs(int key, WebServiceQueryStatus query_status, Dictionary<string, string> languagelist)
        {
            status = query_status;
            languageList = languagelist;
            keythis = key;
        }
        /// <summary>
        /// Gets the Web Service Query status
        /// </summary>
        public WebServiceQueryStatus Status
        {
            get
            {
                return status;
            }
        }
        /// <summary>
        /// Gets the Language List
        /// </summary>
        public Dictionary<string, string> LanguageList
        {
            get
            {
                return languageList;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }

    /// <summary>
    /// Event raised when a Download Web Item Event is fired
    /// </summary>
    public class DownloadWebItemEventArgs: EventArgs
    {
        /// <summary>
        /// A free status text rather than a DownloadStage; DownloadItems passes the resource texts
        /// Start and End.
        /// </summary>
        string DownloadWebItemStatus;
        int keythis;
        /// <summary>
        /// The internal constructors here mean only this assembly creates these arguments; handlers
        /// outside it can only read them.
        /// </summary>
        internal DownloadWebItemEventArgs(int key, string status)
        {
            DownloadWebItemStatus = status;
            keythis = key;
        }
        /// <summary>
        /// Gets Download Web Item Status message
        /// </summary>
        public string downloadWebItemStatus
        {
            get
            {
                return DownloadWebItemStatus;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }
    /// <summary>
    /// Event raised when a Download Web Item Progress Event is fired
    /// </summary>
   public class DownloadWebItemProgressEventArgs : EventArgs
   {
       int DownloadWebItemProgressWebItemNumber;// Item number based on the list of items in the upgrade content
        int DownloadWebItemProgressCount;// Item progress percentage
        int keythis;
        /// <summary>
        /// WebItemNumber is a position in the download list and ProgressCount a percentage, both
        /// stored without range checks.
        /// </summary>
        internal DownloadWebItemProgressEventArgs(int key, int WebItemNumber, int ProgressCount)
        {
            DownloadWebItemProgressWebItemNumber = WebItemNumber;
            DownloadWebItemProgressCount = ProgressCount;
            keythis = key;
        }
        /// <summary>
        /// Gets item number for which DownloadWebItemProgress is triggered. This does not uniquely 
        /// identify the given WebItem and can be used only in case of Download List
        /// </summary>
        public int downloadWebItemProgressWebItemNumber
        {
            get
            {
                return DownloadWebItemProgressWebItemNumber;
            }
        }
        /// <summary>
        /// Gets progress count in the download
        /// </summary>
        public int downloadWebItemProgressCount
        {
            get
            {
                return DownloadWebItemProgressCount;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
   }
   /// <summary>
   /// Event raised when a Download List Event is fired
   /// </summary>
    public class DownLoadListEventArgs : EventArgs
    {
        DownloadStage DownloadListStatus;
        int keythis;
        /// <summary>
        /// DownloadItems raises START, END, CANCELED and FAILURE with these arguments; CANCELED
        /// comes at most once per DownloadItems instance.
        /// </summary>
        internal DownLoadListEventArgs(int key, DownloadStage status)
        {
            DownloadListStatus = status;
            keythis = key;
        }
        /// <summary>
        /// Gets Download list status
        /// </summary>
        public DownloadStage downloadListStatus
        {
            get
            {
                return DownloadListStatus;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }

    /// <summary>
    /// Event raised when a Download List Progress Event is fired
    /// </summary>
    public class DownloadListProgressEventArgs : EventArgs
    {
        /// <summary>
        /// The zero-based position of the item in the list being downloaded, so the same number
        /// recurs across different lists.
        /// </summary>
        int DownloadListProgressWebItemNumber;
	    /// <summary>
	    /// Runs from 0 to 100 for the whole list. When DownloadItems has to probe sizes first, the
	    /// low values cover the probing and the transfer is offset by 5. During the transfer only
	    /// values under 100 are sent; the closing event carries exactly 100.
	    /// </summary>
	    int DownloadListProgressprogressCount;
        int keythis;
        /// <summary>
        /// Seconds, from the elapsed time scaled by the share still to go. DownloadItems sends 10
        /// before any estimate exists.
        /// </summary>
        double estimatedTimeLeft;
        /// <summary>
        /// Both sizes are in bytes. In the closing event DownloadCompleted equals PackageSize.
        /// </summary>
        long packageSizeThis;
        long downloadCompletedThis;
        internal DownloadListProgressEventArgs(int key, int itemNumber, int progressCount, long packageSize,
        long downloadCompleted, double estimatedtimeleft)
        {
            DownloadListProgressWebItemNumber = itemNumber;
            DownloadListProgressprogressCount = progressCount;
            estimatedTimeLeft = estimatedtimeleft;
            packageSizeThis = packageSize;
            downloadCompletedThis = downloadCompleted;
            keythis  = key;
        }
        /// <summary>
        /// Gets the item number for which Download List Progress is triggered. This does not uniquely 
        /// identify the given WebItem and can be used only in case of Download List
        /// </summary>
        public int downloadListProgressWebItemNumber
        {
            get
            {
                return DownloadListProgressWebItemNumber;
            }
        }
        /// <summary>
        /// Gets the progress count in the download
        /// </summary>
        public int downloadListProgressprogressCount
        {
            get
            {
                return DownloadListProgressprogressCount;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
        /// <summary>
        /// Gets the estimated time left in completing the Download in seconds
        /// </summary>
        public double EstimatedTimeLeft
        {
            get
            {
                return estimatedTimeLeft;
            }
        }
        /// <summary>
        /// Gets the Package Size in Byte
        /// </summary>
        public long PackageSize
        {
            get
            {
                return packageSizeThis;
            }
        }
        /// <summary>
        /// Gets the Package size in Byte downloaded Size
        /// </summary>
        public long DownloadCompleted
        {
            get
            {
                return downloadCompletedThis;
            }
        }
    }

    /// <summary>
    /// Event raised when an Error event is fired
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        string ErrorMessage;
        int keythis;
        internal ErrorEventArgs(int key, string message)
        {
            ErrorMessage = message;
            keythis = key;
        }
        /// <summary>
        /// Gets/sets the error message
        /// </summary>
        public string errorMessage
        {
            get
            {
                return ErrorMessage;
            }
            // Unlike the other argument classes, the message can be replaced after the event is
            // raised, and anyone holding this object sees the new text.
            set
            {
                ErrorMessage = value;
            }
        }
        /// <summary>
        /// Gets the Instance of the thread of webservice call
        /// </summary>
        public int Key
        {
            get
            {
                return keythis;
            }
        }
    }
}
