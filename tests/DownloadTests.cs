/*
 * Tests WebServiceManager's download runs against files that a StandIn serves over HTTP.
 * DownloadFixture gives each test a StandIn with an empty catalog and its own work folder under
 * the system temp path. xUnit builds a fresh test class for each test and disposes it afterwards,
 * so both are torn down after every test. A DownloadList call only returns whether a run started;
 * the outcome arrives in DownLoadListEvent. Each test therefore wraps the call in a Recorder and
 * uses End to wait for the stage after START.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace NGWebServiceManager.Tests
{
    /// <summary>
    /// A stand-in that serves the files of a test, and a work folder that holds TempDownloadFolder.
    /// </summary>
    public abstract class DownloadFixture : IDisposable
    {
        protected readonly WebServiceManager manager = WebServiceManager.GetWebServiceManager();
        protected readonly StandIn standIn = new StandIn("");
        /// <summary>
        /// A GUID without hyphens keeps the work folders of different runs apart; Dispose deletes
        /// the folder recursively, with every download in it.
        /// </summary>
        protected readonly string work = Path.Combine(Path.GetTempPath(), "ngwsm-work-" + Guid.NewGuid().ToString("N"));

        protected DownloadFixture()
        {
            // Setting the folder creates it inside work, so Dispose removes it as well.
            manager.TempDownloadFolder = Path.Combine(work, "temp");
        }

        public void Dispose()
        {
            standIn.Dispose();
            Directory.Delete(work, true);
        }
    }

    /// <summary>
    /// The download jobs, against files that the stand-in serves.
    /// </summary>
    public class DownloadTests : DownloadFixture
    {
        private static byte[] Content(int size)
        {
            // Each byte is i*7+size cut to a byte, so the content depends on the size. For size
            // 500 the bytes start 244, 251, 2.
            return Enumerable.Range(0, size).Select(i => (byte)(i * 7 + size)).ToArray();
        }

        [Fact]
        public void DownloadListOfPairsSavesEachFileAtItsTarget()
        {
            string big = standIn.Serve("big.bin", Content(250000));
            string small = standIn.Serve("small.bin", Content(3000));
            // Runs the overload that takes the total size and the one that doesn't; 253000 is the
            // sum of the two files, 250000 + 3000.
            foreach (bool sized in new[] { true, false })
            {
                // The target folder, two levels deep, doesn't exist yet, and one name holds a
                // space, so the run must create folders and keep the name as given.
                string target = Path.Combine(work, sized ? "sized" : "unsized", "sub");
                Dictionary<string, string> pairs = new Dictionary<string, string>
                {
                    { big, Path.Combine(target, "big file.bin") },
                    { small, Path.Combine(target, "small.bin") }
                };
                using (Recorder recorder = new Recorder())
                {
                    Assert.True(sized ? manager.DownloadList(pairs, 253000) : manager.DownloadList(pairs));
                    Assert.Equal(DownloadStage.END, recorder.End());
                    // The last progress event must report 100 percent once the run has ended.
                    Assert.Equal(100, recorder.All<DownloadListProgressEventArgs>("DownloadListProgressEvent").Last().downloadListProgressprogressCount);
                }
                Assert.Equal(Content(250000), File.ReadAllBytes(Path.Combine(target, "big file.bin")));
                Assert.Equal(Content(3000), File.ReadAllBytes(Path.Combine(target, "small.bin")));
            }
        }

        [Fact]
        public void DownloadListOfUrlsSavesIntoTheTempDownloadFolder()
        {
            List<string> urls = new List<string> { standIn.Serve("one.bin", Content(120000)), standIn.Serve("two.bin", Content(500)) };
            foreach (bool sized in new[] { true, false })
            {
                // Setting the folder again empties it, so the second pass can't succeed on files
                // left by the first.
                manager.TempDownloadFolder = Path.Combine(work, "temp");
                using (Recorder recorder = new Recorder())
                {
                    // 120500 is the total of both files, 120000 + 500.
                    Assert.True(sized ? manager.DownloadList(urls, 120500) : manager.DownloadList(urls));
                    Assert.Equal(DownloadStage.END, recorder.End());
                }
                // With URLs alone, each file lands in the temp folder under the name it was served
                // as, one.bin and two.bin.
                Assert.Equal(Content(120000), File.ReadAllBytes(Path.Combine(manager.TempDownloadFolder, "one.bin")));
                Assert.Equal(Content(500), File.ReadAllBytes(Path.Combine(manager.TempDownloadFolder, "two.bin")));
            }
        }

        [Fact]
        public void CancelDownloadsEndsTheRunInCanceled()
        {
            List<string> urls = new List<string> { standIn.Serve("one.bin", Content(1000)) };
            using (Recorder recorder = new Recorder((name, args) =>
            {
                // Cancels as the run opens; the run must end CANCELED with no file saved.
                if (args is DownLoadListEventArgs && ((DownLoadListEventArgs)args).downloadListStatus == DownloadStage.START)
                {
                    manager.CancelDownloads();
                }
            }))
            {
                Assert.True(manager.DownloadList(urls, 1000));
                Assert.Equal(DownloadStage.CANCELED, recorder.End());
            }
            Assert.False(File.Exists(Path.Combine(manager.TempDownloadFolder, "one.bin")));

            string big = standIn.Serve("big.bin", Content(1000000));
            using (Recorder recorder = new Recorder((name, args) =>
            {
                // The second case cancels after the first bytes of a file of a million bytes have
                // arrived.
                if (args is DownloadListProgressEventArgs && ((DownloadListProgressEventArgs)args).DownloadCompleted > 0)
                {
                    manager.CancelDownloads();
                }
            }))
            {
                Assert.True(manager.DownloadList(new List<string> { big }, 1000000));
                Assert.Equal(DownloadStage.CANCELED, recorder.End());
            }
            // FileInfo.Length throws when the file is missing, so this also asserts that the
            // partly written file stays behind, shorter than the full million bytes.
            Assert.True(new FileInfo(Path.Combine(manager.TempDownloadFolder, "big.bin")).Length < 1000000);
        }

        [Fact]
        public void IsDownloadinProgressHoldsWhileTheRunGoes()
        {
            List<bool> seen = new List<bool>();
            using (Recorder recorder = new Recorder((name, args) =>
            {
                if (name == "DownloadListProgressEvent")
                {
                    // Read on the worker thread inside a progress event, while the run is still
                    // going.
                    seen.Add(manager.IsDownloadinProgress());
                }
            }))
            {
                Assert.True(manager.DownloadList(new List<string> { standIn.Serve("one.bin", Content(1000)) }));
                Assert.Equal(DownloadStage.END, recorder.End());
            }
            Assert.True(seen.First());
            // Once End has returned, the flag must be back to false.
            Assert.False(manager.IsDownloadinProgress());
        }

        [Fact]
        public void SettingTempDownloadFolderEmptiesOrCreatesIt()
        {
            string existing = Path.Combine(work, "existing");
            // A nested folder and a file are created first, so emptying must also remove
            // subfolders with their contents.
            Directory.CreateDirectory(Path.Combine(existing, "old", "deeper"));
            File.WriteAllText(Path.Combine(existing, "old.txt"), "old");
            manager.TempDownloadFolder = existing;
            Assert.Empty(Directory.GetFileSystemEntries(existing));

            string missing = Path.Combine(work, "missing");
            manager.TempDownloadFolder = missing;
            Assert.True(Directory.Exists(missing));
        }

        [Fact]
        public void LogEnabledWritesTimestampedLinesIntoTheLogFilesFolder()
        {
            string quiet = Path.Combine(work, "quiet");
            manager.LogFilesFolder = quiet;
            manager.SetServiceUrl(standIn.ServiceUrl);
            string quietLog = Path.Combine(quiet, "WebServiceManager_log.txt");
            // With logging off, the log file may exist, but it must stay empty.
            Assert.True(!File.Exists(quietLog) || new FileInfo(quietLog).Length == 0);

            string logs = Path.Combine(work, "logs");
            try
            {
                manager.LogFilesFolder = logs;
                manager.LogEnabled = true;
                manager.SetServiceUrl(standIn.ServiceUrl);
                manager.CancelDownloads();
            }
            finally
            {
                // Turned off in finally so that later tests, which get their manager from
                // GetWebServiceManager as well, don't keep logging.
                manager.LogEnabled = false;
            }
            string[] lines = File.ReadAllLines(Path.Combine(logs, "WebServiceManager_log.txt"));
            // Each line must read [timestamp]: followed by the method name. The regex keeps the
            // text after that prefix, and a line without the prefix gives an empty group that
            // fails the comparison. Only the two calls made while logging was on may appear, in
            // this order.
            Assert.Equal(new[] { "SetServiceUrl", "CancelDownloads" }, lines.Select(l => Regex.Match(l, @"^\[[^\]]+\]: (.*)$").Groups[1].Value));
        }
    }

    /// <summary>
    /// The rules and error paths of a download run.
    /// </summary>
    public class DownloadRuleTests : DownloadFixture
    {
        [Fact]
        public void ASecondDownloadListWhileOneRunsReturnsFalse()
        {
            List<string> urls = new List<string> { standIn.Serve("one.bin", new byte[200]) };
            bool? second = null;
            using (Recorder recorder = new Recorder((name, args) =>
            {
                if (args is DownLoadListEventArgs && ((DownLoadListEventArgs)args).downloadListStatus == DownloadStage.START)
                {
                    // A second DownloadList, started from the START handler while the first run is
                    // going, must return false.
                    second = manager.DownloadList(urls, 200);
                }
            }))
            {
                Assert.True(manager.DownloadList(urls, 200));
                Assert.Equal(DownloadStage.END, recorder.End());
            }
            Assert.False(second);
        }

        [Fact]
        public void CheckServiceAvailabilityLeavesARunningDownloadAlone()
        {
            manager.SetServiceUrl(standIn.ServiceUrl);
            ManualResetEvent started = new ManualResetEvent(false);
            ManualResetEvent checkedService = new ManualResetEvent(false);
            using (Recorder recorder = new Recorder((name, args) =>
            {
                if (args is DownLoadListEventArgs && ((DownLoadListEventArgs)args).downloadListStatus == DownloadStage.START)
                {
                    started.Set();
                    // Holds the worker inside the START handler until the main thread has called
                    // CheckServiceAvailability; the 30-second limits keep the test from waiting
                    // forever.
                    checkedService.WaitOne(30000);
                }
            }))
            {
                Assert.True(manager.DownloadList(new List<string> { standIn.Serve("one.bin", new byte[200]) }, 200));
                started.WaitOne(30000);
                manager.CheckServiceAvailability();
                checkedService.Set();
                // The run must still reach END after the availability check.
                Assert.Equal(DownloadStage.END, recorder.End());
            }
        }

        [Fact]
        public void AListSizeOfZeroOrLessReturnsFalse()
        {
            string url = standIn.Serve("one.bin", new byte[200]);
            // A total size of 0 or below is refused by both overloads, the one with pairs and the
            // one with URLs.
            Assert.False(manager.DownloadList(new Dictionary<string, string> { { url, Path.Combine(work, "one.bin") } }, 0));
            Assert.False(manager.DownloadList(new List<string> { url }, -1));
        }

        [Fact]
        public void AFailingItemEndsTheRunInFailure()
        {
            using (Recorder recorder = new Recorder())
            {
                // Nothing was served as missing.bin, so this item fails; the run ends FAILURE and
                // raises ErrorEvent.
                Assert.True(manager.DownloadList(new List<string> { standIn.BaseUrl + "missing.bin" }));
                Assert.Equal(DownloadStage.FAILURE, recorder.End());
                Assert.NotEmpty(recorder.All<ErrorEventArgs>("ErrorEvent"));
            }

            // A plain file named file stands where a.bin's folder would be, so a.bin can't be
            // saved; b.bin, listed after it, must then not be saved either.
            File.WriteAllText(Path.Combine(work, "file"), "");
            Dictionary<string, string> pairs = new Dictionary<string, string>
            {
                { standIn.Serve("a.bin", new byte[10]), Path.Combine(work, "file", "a.bin") },
                { standIn.Serve("b.bin", new byte[10]), Path.Combine(work, "b", "b.bin") }
            };
            using (Recorder recorder = new Recorder())
            {
                Assert.True(manager.DownloadList(pairs));
                Assert.Equal(DownloadStage.FAILURE, recorder.End());
            }
            Assert.False(File.Exists(Path.Combine(work, "b", "b.bin")));
        }

        [Fact]
        public void ASmallTotalWithTargetPathsEnds()
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>
            {
                { standIn.Serve("a.txt", new byte[] { 1, 2, 3 }), Path.Combine(work, "t", "a.txt") },
                { standIn.Serve("b.txt", new byte[] { 4, 5 }), Path.Combine(work, "t", "b.txt") }
            };
            using (Recorder recorder = new Recorder())
            {
                Assert.True(manager.DownloadList(pairs));
                Assert.Equal(DownloadStage.END, recorder.End());
            }
            // Files of only a few bytes, with no total given, must still end in END and land at
            // their targets.
            Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(Path.Combine(work, "t", "b.txt")));
        }
    }
}
