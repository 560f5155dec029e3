/*
 * Downloads a list of HTTP URLs to disk for a WebServiceManager, reporting start, progress, end,
 * cancel and failure through that manager's events and log. dwDownloadList first accepts every
 * URL, either by sending a HEAD request per URL to total the package size or by taking a size
 * given by the caller. It then calls dwDownloadURL for each URL. dwDownloadURL wraps
 * DownloadFromURL, which streams the body in chunks to a target path or to the manager's temporary
 * folder. The three methods share the manager's cancelDownload and in-progress flags and this
 * instance's completedSize and progressCount, so wmgr, urlList and, when used, targetUrlList and
 * listSize must be set before dwDownloadList runs.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace NGWebServiceManager
{
    class DownloadItems
    {
        /// <summary>
        /// Owning manager: every event, log call, credential and shared flag in this class goes
        /// through it, so it must be set before any method runs.
        /// </summary>
        internal WebServiceManager wmgr = null;

        internal List<string> urlList = null;
        /// <summary>
        /// targetUrlList is read at the same index as urlList whenever IsTargetURLsGiven is true,
        /// so it must hold at least as many entries as urlList.
        /// </summary>
        internal List<string> targetUrlList = null;
        internal bool IsTargetURLsGiven = false;
        /// <summary>
        /// Total byte size supplied by the caller. It is read only when IsPackageSizeGiven is true,
        /// and in that case no HEAD requests are sent.
        /// </summary>
        internal long listSize;
        internal bool IsPackageSizeGiven = false;

        /// <summary>
        /// URLs accepted by dwDownloadList and their matching targets. DownloadFromURL reads
        /// validTargetUrlList by the item number it is passed, so the two lists must stay
        /// index-aligned.
        /// </summary>
        internal List<string> validUrlList;
        internal List<string> validTargetUrlList;
        internal int downloadingItemNumber;

        List<int> removelist = new List<int>();

        /// <summary>
        /// Bytes written so far across the whole list, not per file, plus the current percentage.
        /// dwDownloadList resets both at each call, and they then carry over from one item to the
        /// next.
        /// </summary>
        long completedSize = 0;
        int progressCount = 0;
        /// <summary>
        /// HUNDRED scales percentages and THOUSAND turns milliseconds into seconds. FOUR sets
        /// roughly four sizing steps, and NINTY_FOUR with FIVE splits the bar into the sizing share
        /// and the download share.
        /// </summary>
        internal const int HUNDRED = 100;
        internal const int THOUSAND = 1000;
        internal const int DEFAULT_ESTIMATED_TIME = 10;
        internal const int DOWNLOAD_CHUNK_SIZE = 102400;
        internal const int FOUR = 4;
        internal const int NINTY_FOUR = 94;
        internal const int FIVE = 5;
        /// <summary>
        /// Taken just before the first file download begins; CalculateEstimatedTime measures
        /// elapsed time from here.
        /// </summary>
        DateTime StartTime;
        long packageSize = 0;
        /// <summary>
        /// Number of URLs per progress step during the sizing phase.
        /// </summary>
        int fileBlockSize = 0;
        /// <summary>
        /// Bytes per progress step while downloading. A new percentage is computed only once
        /// completedSize passes downloadBlockSize times progressCount.
        /// </summary>
        long downloadBlockSize = 0;
        int itemNumber = 0;
        /// <summary>
        /// dwDownloadList, dwDownloadURL and DownloadFromURL each check cancelDownload; this flag
        /// keeps the CANCELED event and log entry to a single occurrence.
        /// </summary>
        bool IsCancelHandled = false;
        /// <summary>
        /// Set by DownloadFromURL after it has already reported a failure, so the list loop in
        /// dwDownloadList stops instead of moving on to the next URL.
        /// </summary>
        bool IsAborted = false;
        /// <summary>
        /// Gets/sets the Credentials
        /// </summary>
        public ICredentials Credentials
        {
            get;
            set;
        }

        internal DownloadItems()
        {

        }

        /// <summary>
        /// Downloads the list of URLs.
        /// </summary>
        public void dwDownloadList()
        {
            long downloadSize = 0;
            DownLoadListEventArgs downlistarg;
            try
            {
               
                wmgr.isDownloadListInProgress = true;

                // START is raised before any checks, so an empty list still produces START
                // followed by END.
                downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.START);
                wmgr.OnRaiseDownLoadListEvent(downlistarg);

                validUrlList = new List<string>();
                validTargetUrlList = new List<string>();
                // An empty list is not treated as an exception: it ends with an END event and a
                // failure log entry, and no progress event is raised.
                if (urlList.Count == 0)
                {
                    wmgr.isDownloadURLInProgress = false;
                    wmgr.isDownloadListInProgress = false;
                    downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.END);
                    wmgr.OnRaiseDownLoadListEvent(downlistarg);
                    wmgr.Log(WebServiceManagerResource.Failed + WebServiceManagerResource.Colon + WebServiceManagerResource.dwDownloadList);
                    return;
                }

                itemNumber = 0;

                // These counters are reset for each call, and the first progress event reports 0
                // with the default time estimate.
                progressCount = 0;
                completedSize = 0;

                DownloadListProgressEventArgs downlistprogressarg = new DownloadListProgressEventArgs(wmgr.threadKey,
                    itemNumber, progressCount, packageSize, completedSize, DEFAULT_ESTIMATED_TIME);
                wmgr.OnRaiseDownloadListProgressEvent(downlistprogressarg);

                int urlnos = 0;
                if (!IsPackageSizeGiven) //package size is not given
                {
                    
                    // With 10 URLs, fileBlockSize is 10 / 4 = 2, so a progress step follows every
                    // second HEAD. With 3 URLs integer division gives 0, which is replaced by 1 so
                    // the modulo below never divides by zero.
                    fileBlockSize = urlList.Count / FOUR;
                    if (fileBlockSize == 0) //in case the list holds fewer than four urls
                        fileBlockSize = 1;
                    foreach (string url in urlList)
                    {
                        // One HEAD request per URL. Cancel is checked after each request, so a
                        // long list can be stopped during sizing.
                        downloadSize = GetDownloadSize(url);
                        if (wmgr.cancelDownload)
                        {
                            if (!IsCancelHandled)
                            {
                                IsCancelHandled = true;
                                wmgr.isDownloadURLInProgress = false;
                                wmgr.isDownloadListInProgress = false;
                                downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.CANCELED);
                                wmgr.OnRaiseDownLoadListEvent(downlistarg);
                                wmgr.Log(WebServiceManagerResource.Canceled + WebServiceManagerResource.Colon + WebServiceManagerResource.DownloadFromURL);
                                return;
                            }
                            else
                                return;
                        }
                        
                        // A negative size means GetDownloadSize failed or the server sent no
                        // Content-Length. The whole list then fails at once, before any file is
                        // written or any later URL is checked.
                        if (0 > downloadSize)
                        {
                            wmgr.isDownloadURLInProgress = false;
                            wmgr.isDownloadListInProgress = false;
                            ErrorEventArgs earg = new ErrorEventArgs(wmgr.threadKey, WebServiceManagerResource.CanNotProcessUrlList);
                            wmgr.OnErrorEvent(earg);
                            downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.FAILURE);
                            wmgr.OnRaiseDownLoadListEvent(downlistarg);
                            return;
                        }
                        validUrlList.Add(url);
                        if (IsTargetURLsGiven)
                            validTargetUrlList.Add(targetUrlList[urlnos]);
                        // Sum of the per-URL Content-Length values. It becomes the denominator of
                        // every percentage computed in DownloadFromURL.
                        packageSize = packageSize + downloadSize;
                        urlnos++; //count no of count urls as there are no of url list counted by packageSize resp. files
                        if (urlnos % fileBlockSize == 0)
                        {
                            progressCount = progressCount + 1;
                            downlistprogressarg = new DownloadListProgressEventArgs(wmgr.threadKey,
                                itemNumber, progressCount, packageSize, completedSize, DEFAULT_ESTIMATED_TIME);
                            wmgr.OnRaiseDownloadListProgressEvent(downlistprogressarg);
                        }
                    }

                    if (urlList.Count != validUrlList.Count)
                    {
                        wmgr.isDownloadURLInProgress = false;
                        wmgr.isDownloadListInProgress = false;
                        ErrorEventArgs earg = new ErrorEventArgs(wmgr.threadKey, WebServiceManagerResource.InvalidUrls);
                        wmgr.OnErrorEvent(earg);
                        downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.FAILURE);
                        wmgr.OnRaiseDownLoadListEvent(downlistarg);
                        wmgr.Log(WebServiceManagerResource.Failed + WebServiceManagerResource.Colon + WebServiceManagerResource.dwDownloadList);
                        return;
                    }

                    // Forcing the count to at least 5 reserves the first five percent for sizing.
                    // The download phase adds FIVE to its computed percentage so it starts above
                    // that share.
                    progressCount = progressCount + 1;
                    if (progressCount < FIVE)
                        progressCount = FIVE;
                    downlistprogressarg = new DownloadListProgressEventArgs(wmgr.threadKey,
                        itemNumber, progressCount, packageSize, completedSize, DEFAULT_ESTIMATED_TIME);
                    wmgr.OnRaiseDownloadListProgressEvent(downlistprogressarg);

                    
                    // Step size for progress checks: a 940,000-byte package gives 940,000 / 94 =
                    // 10,000 bytes. A package under 94 bytes gives 0, which is replaced by 1.
                    downloadBlockSize = packageSize / NINTY_FOUR;
                    if (0 == downloadBlockSize)
                    {
                        downloadBlockSize = 1;
                    }
                }
                else //If package size is given then start downloading the package size will not be updated
                {
                    // With a caller-given size, every URL is accepted without a request and
                    // targets are copied in order. urlnos advances only when targets are given.
                    urlnos = 0;
                    foreach (string url in urlList)
                    {
                        validUrlList.Add(url);
                        if (IsTargetURLsGiven)
                            validTargetUrlList.Add(targetUrlList[urlnos++]);
                    }
                    packageSize = listSize;
                    // Here progress starts from 0 without the five-percent offset, so the step is
                    // one hundredth of the package. A listSize below 100 makes the step 0, so
                    // every read passes the progress check.
                    downloadBlockSize = packageSize / HUNDRED;
                }

                // Measured from here, so the time spent on sizing HEAD requests is not part of the
                // estimate.
                StartTime = DateTime.Now;
                // to calculate Estimated time left in downloading the content
                foreach (string url in validUrlList)
                {
                    // itemNumber serves both as the item number in events and as the index into
                    // validTargetUrlList inside DownloadFromURL.
                    dwDownloadURL(url, itemNumber);
                    itemNumber++;
                    // dwDownloadURL or DownloadFromURL may already have raised CANCELED;
                    // IsCancelHandled then turns this into a silent return.
                    if (wmgr.cancelDownload)
                    {
                        if (!IsCancelHandled)
                        {
                            IsCancelHandled = true;
                            wmgr.isDownloadURLInProgress = false;
                            wmgr.isDownloadListInProgress = false;
                            downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.CANCELED);
                            wmgr.OnRaiseDownLoadListEvent(downlistarg);
                            wmgr.Log(WebServiceManagerResource.Canceled + WebServiceManagerResource.Colon + WebServiceManagerResource.DownloadFromURL);
                            return;
                        }
                        else
                            return;
                    }
                    // DownloadFromURL has already raised Error and FAILURE for this item, so the
                    // remaining URLs are skipped without another event.
                    if (IsAborted)
                        return;
                }
                
                wmgr.isDownloadListInProgress = false;
                // This final event forces 100 percent, with completed equal to the package size,
                // because DownloadFromURL only reports values below 100. itemNumber - 1 is the
                // index of the last item.
                DownloadListProgressEventArgs downloadprogressargs =
                    new DownloadListProgressEventArgs(wmgr.threadKey, itemNumber - 1,
                    HUNDRED, packageSize, packageSize, DEFAULT_ESTIMATED_TIME);
                wmgr.OnRaiseDownloadListProgressEvent(downloadprogressargs);

                downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.END);
                wmgr.OnRaiseDownLoadListEvent(downlistarg);
            }
            catch (Exception e)
            {
                // Any exception not caught deeper clears both in-progress flags, then raises Error
                // with the exception message, a FAILURE stage and a log entry.
                wmgr.isDownloadURLInProgress = false;
                wmgr.isDownloadListInProgress = false;
                ErrorEventArgs earg = new ErrorEventArgs(wmgr.threadKey, e.Message);
                wmgr.OnErrorEvent(earg);
                downlistarg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.FAILURE);
                wmgr.OnRaiseDownLoadListEvent(downlistarg);
                wmgr.Log(WebServiceManagerResource.Exception + WebServiceManagerResource.Colon + e.Message);
            }
        }


        /// <summary>
        /// Downloads the file specified in the URL
        /// </summary>
        /// <param name="url">URL to download</param>         
        public void dwDownloadURL(string url, int itemNumber)
        {
            try
            {                
                wmgr.isDownloadURLInProgress = true;
                // Cancel is checked both before and after the transfer, so a cancel that arrives
                // during DownloadFromURL returns without the End item event.
                if (wmgr.cancelDownload)
                {
                    if (!IsCancelHandled)
                    {
                        IsCancelHandled = true;
                        wmgr.isDownloadURLInProgress = false;
                        wmgr.isDownloadListInProgress = false;
                        DownLoadListEventArgs arg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.CANCELED);
                        wmgr.OnRaiseDownLoadListEvent(arg);
                        wmgr.Log(WebServiceManagerResource.Canceled + WebServiceManagerResource.Colon + WebServiceManagerResource.DownloadFromURL);
                        return;
                    }
                    else
                        return;
                }
                DownloadWebItemEventArgs argdwdstart = new DownloadWebItemEventArgs(wmgr.threadKey, WebServiceManagerResource.Start);
                wmgr.OnRaiseDownloadWebItemEvent(argdwdstart);
                // DownloadFromURL catches and reports its own failures and then returns normally,
                // so this method goes on to raise End unless cancel is set.
                DownloadFromURL(url, itemNumber);
                if (wmgr.cancelDownload)
                {
                    if (!IsCancelHandled)
                    {
                        IsCancelHandled = true;
                        wmgr.isDownloadURLInProgress = false;
                        wmgr.isDownloadListInProgress = false;
                        DownLoadListEventArgs arg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.CANCELED);
                        wmgr.OnRaiseDownLoadListEvent(arg);
                        wmgr.Log(WebServiceManagerResource.Canceled + WebServiceManagerResource.Colon + WebServiceManagerResource.DownloadFromURL);
                        return;
                    }
                    else
                        return;
                }
                DownloadWebItemEventArgs argdwdend = new DownloadWebItemEventArgs(wmgr.threadKey, WebServiceManagerResource.End);
                wmgr.OnRaiseDownloadWebItemEvent(argdwdend);
                wmgr.isDownloadListInProgress = false;
                wmgr.isDownloadURLInProgress = false;
            }
            catch (Exception e)
            {
                wmgr.isDownloadURLInProgress = false;
                wmgr.isDownloadListInProgress = false;
                ErrorEventArgs earg = new ErrorEventArgs(wmgr.threadKey, e.Message);
                wmgr.OnErrorEvent(earg);
                DownLoadListEventArgs arg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.FAILURE);
                wmgr.OnRaiseDownLoadListEvent(arg);
                wmgr.Log(WebServiceManagerResource.Exception + WebServiceManagerResource.Colon + e.Message);
            }
        }




        /// <summary>
        /// Actual downloads happens here.
        /// </summary>
        /// <param name="url">Url of the package to download from the web</param>
        private void DownloadFromURL(string url, int itemNumber)
        {
            Stream stream = null;
            // offset counts bytes of this file only, while completedSize counts bytes across the
            // whole list.
            long offset = 0;
            byte[] buffer = new byte[DOWNLOAD_CHUNK_SIZE];
            HttpWebRequest Req = null;
            HttpWebResponse Res = null;
            double estimatedTimeLeft = DEFAULT_ESTIMATED_TIME;
            FileStream fileStream = null;

            try
            {
                // This request supplies the response, with the cache bypassed. The bytes
                // themselves are read from a WebClient stream opened on the same URL, so the URL
                // is requested twice.
                Req = (HttpWebRequest)WebRequest.Create(url);
                Req.Credentials = wmgr.credentials;
                Req.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.
                    RequestCacheLevel.BypassCache);
                Res = (HttpWebResponse)Req.GetResponse();
                Req.Method = WebServiceManagerResource.GET;
                WebClient client = new WebClient();
                client.Credentials = wmgr.credentials;
                stream = client.OpenRead(url);
                long bytesToDownload = Res.ContentLength;
                Uri uri = new Uri(url);
                String[] segments = uri.Segments;

                //If target URLs are given, then the file is saved to the path of that URL.
                if (IsTargetURLsGiven)
                {
                    Uri targetUri = new Uri(validTargetUrlList[itemNumber]);
                    String targetFolder = validTargetUrlList[itemNumber];
                    //Removing the file name from the targetURL, for creating that folder path 
                    //                  (if folder doesn't exist)
                    targetFolder = targetFolder.Remove(validTargetUrlList[itemNumber].Length - Uri.UnescapeDataString(targetUri.Segments[targetUri.Segments.Length - 1]).Length - 1);
                    DirectoryInfo tgtDirectory = new DirectoryInfo(targetFolder);
                    try
                    {
                        // A missing folder is created, along with any missing parents, before the
                        // file. FileMode.Create overwrites an existing file of the same name.
                        if (tgtDirectory.Exists)
                            fileStream = new FileStream((validTargetUrlList[itemNumber]), FileMode.Create, FileAccess.Write, FileShare.Write);
                        else
                        {
                            tgtDirectory.Create();
                            fileStream = new FileStream(validTargetUrlList[itemNumber], FileMode.Create, FileAccess.Write, FileShare.Write);
                        }
                    }
                    catch (Exception e)
                    {
                        // A target that cannot be prepared sets IsAborted, so dwDownloadList stops
                        // after this item.
                        wmgr.isDownloadURLInProgress = false;
                        wmgr.isDownloadListInProgress = false;
                        ErrorEventArgs earg = new ErrorEventArgs(wmgr.threadKey, e.Message);
                        wmgr.OnErrorEvent(earg);
                        DownLoadListEventArgs larg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.FAILURE);
                        wmgr.OnRaiseDownLoadListEvent(larg);
                        IsAborted = true;
                        wmgr.Log(WebServiceManagerResource.Exception + WebServiceManagerResource.Colon + e.Message);
                        return;
                    }
                }
                else
                    fileStream = new FileStream(wmgr.TempDownloadFolder + 
                        WebServiceManagerResource.ForwardSlash + 
                        Path.GetFileName(Uri.UnescapeDataString(segments[segments.Length - 1])), 
                        FileMode.Create, FileAccess.Write, FileShare.Write);

                if (fileStream == null)
                {
                    wmgr.isDownloadURLInProgress = false;
                    wmgr.isDownloadListInProgress = false;
                    ErrorEventArgs earg = new ErrorEventArgs(wmgr.threadKey, WebServiceManagerResource.Invalidtargetgiven);
                    wmgr.OnErrorEvent(earg);
                    DownLoadListEventArgs larg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.FAILURE);
                    wmgr.OnRaiseDownLoadListEvent(larg);
                    wmgr.Log(WebServiceManagerResource.Failed + WebServiceManagerResource.Colon + WebServiceManagerResource.DownloadFromURL);
                    return;
                }

                buffer.Initialize();
                int bytesRead = 0;
                // ReadTimeout is in milliseconds, so a read that stalls for 10 seconds throws and
                // lands in the catch below as a failure.
                stream.ReadTimeout = 10000;
                //Streaming
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, bytesRead);
                    completedSize += bytesRead;
                    offset += bytesRead;

                    // True when this read crossed a multiple of DOWNLOAD_CHUNK_SIZE. Going from
                    // 100,000 to 110,000 bytes gives 110,000 % 102,400 = 7,600, which is below the
                    // 10,000 just read, so the file is flushed and cancel is checked about once
                    // per 100 KB.
                    if ((offset % DOWNLOAD_CHUNK_SIZE) < bytesRead)
                    {
                        fileStream.Flush();
                        if (wmgr.cancelDownload)
                        {
                            if (!IsCancelHandled)
                            {
                                IsCancelHandled = true;
                                fileStream.Close();
                                stream.Close();
                                Res.Close();
                                wmgr.isDownloadURLInProgress = false;
                                wmgr.isDownloadListInProgress = false;
                                DownLoadListEventArgs arg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.CANCELED);
                                wmgr.OnRaiseDownLoadListEvent(arg);
                                wmgr.Log(WebServiceManagerResource.Canceled + WebServiceManagerResource.Colon + WebServiceManagerResource.DownloadFromURL);
                                return;
                            }
                            else
                                return;
                        }                        
                    }
                    // triggers progress event
                    if (completedSize > (downloadBlockSize * progressCount))
                    {
                        if (!IsPackageSizeGiven)
                        {
                            progressCount = (int) ((completedSize * HUNDRED) / packageSize);
                            progressCount += FIVE;
                        }
                        else
                            progressCount = (int) ((completedSize * HUNDRED) / packageSize);
                        // Values of 100 or more are held back, so only the final event in
                        // dwDownloadList reports 100.
                        if(progressCount < HUNDRED)
                        {
                            estimatedTimeLeft = CalculateEstimatedTime();
                            DownloadListProgressEventArgs downargs =
                                new DownloadListProgressEventArgs(wmgr.threadKey, itemNumber, progressCount,
                                packageSize, completedSize, estimatedTimeLeft);
                            wmgr.OnRaiseDownloadListProgressEvent(downargs);
                        }
                    }
                }//while
                // After the loop, bytesRead is 0, so the write adds nothing and the flush pushes
                // out any bytes still buffered.
                fileStream.Write(buffer, 0, bytesRead);
                fileStream.Flush();
                return;
            }
            catch (Exception e)
            {
                // A network, read-timeout or file error raises Error and FAILURE and sets
                // IsAborted, so the list stops after this item.
                wmgr.isDownloadURLInProgress = false;
                wmgr.isDownloadListInProgress = false;
                ErrorEventArgs earg = new ErrorEventArgs(wmgr.threadKey, e.Message);
                wmgr.OnErrorEvent(earg);
                DownLoadListEventArgs larg = new DownLoadListEventArgs(wmgr.threadKey, DownloadStage.FAILURE);
                wmgr.OnRaiseDownLoadListEvent(larg);
                IsAborted = true;
                wmgr.Log(WebServiceManagerResource.Exception + WebServiceManagerResource.Colon + e.Message);
                return;
            }
            finally
            {
                // Runs on every return path, including cancel and failure, so the file, the read
                // stream and the response are closed each time.
                if (fileStream != null)
                    fileStream.Close();
                if (stream != null)
                    stream.Close();
                if (Res != null)
                    Res.Close();
            }
        }

        
        /// <summary>
        /// Gets download size for a given URL, using the HTTP HEAD request
        /// </summary>
        /// <param name="Url">URL of which size is needed</param>
        /// <returns>-1 if there is an error; success value for valid url</returns>
        private long GetDownloadSize(String Url)
        {
            Stream stream = null;
            HttpWebResponse Res = null;
            try
            {
                // Only the Content-Length header is used. HttpWebResponse reports -1 when the
                // server sends none, the same value this method returns on an exception.
                HttpWebRequest Req = (HttpWebRequest)WebRequest.Create(Url);
                Req.Credentials = wmgr.credentials;
                Req.Method = WebServiceManagerResource.HEAD;
                Res = (HttpWebResponse)Req.GetResponse();
                stream = Res.GetResponseStream();
                return Res.ContentLength;
            }
            catch (Exception e)
            {
                // Errors are only logged here; dwDownloadList raises the error event once it sees
                // the negative result.
                wmgr.Log(WebServiceManagerResource.Exception + WebServiceManagerResource.Colon + e.Message);
                return -1;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
                if (Res != null)
                    Res.Close();
            }
        }

        /// <summary>
        /// Calculation of estimated time
        /// </summary>
        /// <returns>estimated time left</returns>
        private double CalculateEstimatedTime()
        {
            DateTime Current = DateTime.Now;
            TimeSpan incremental = Current - StartTime;
            double estimatedTime = 0;
            // Seconds left = elapsed ms × (100 − progress) / (progress × 1000). After 20,000 ms at
            // 40 percent, 20,000 × 60 / 40,000 = 30 seconds. A progress of 0 returns 0 instead of
            // dividing by zero.
            if (progressCount != 0)
                estimatedTime = ((incremental.TotalMilliseconds) * (HUNDRED - progressCount) /
                    (progressCount * THOUSAND));
            return estimatedTime;
        }
    }
}
