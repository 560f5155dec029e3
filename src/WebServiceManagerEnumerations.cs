/*
 * Status codes for web-service query results and for the stages of a download.
 */
namespace NGWebServiceManager
{

    public enum WebServiceQueryStatus
    {
        STARTED_QUERY,
        AVAILABLE,
        NOTAVAILABLE,
        FAILURE
    }

    public enum DownloadStage
    {
        START,
        END,
        CANCELED,
        FAILURE
    }
}
