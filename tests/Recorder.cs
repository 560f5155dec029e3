using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace NGWebServiceManager.Tests
{
    /// <summary>
    /// Records every public event of the manager, in order, with the event's name. Dispose removes the
    /// handlers and waits for the workers that raised them, since they still log after a handler.
    /// </summary>
    internal sealed class Recorder : IDisposable
    {
        private readonly WebServiceManager manager = WebServiceManager.GetWebServiceManager();
        private readonly BlockingCollection<Tuple<string, EventArgs>> events = new BlockingCollection<Tuple<string, EventArgs>>();
        private readonly ConcurrentQueue<Tuple<string, EventArgs>> log = new ConcurrentQueue<Tuple<string, EventArgs>>();
        private readonly ConcurrentDictionary<Thread, bool> workers = new ConcurrentDictionary<Thread, bool>();
        private readonly EventInfo[] published = typeof(WebServiceManager).GetEvents();
        private readonly Delegate[] handlers;
        private readonly Action<string, EventArgs> inHandler;

        /// <param name="inHandler">Runs inside each handler, on the thread that raised the event.</param>
        public Recorder(Action<string, EventArgs> inHandler = null)
        {
            this.inHandler = inHandler;
            handlers = published.Select(e => Delegate.CreateDelegate(e.EventHandlerType, new Sink(this, e.Name), typeof(Sink).GetMethod("On"))).ToArray();
            for (int i = 0; i < published.Length; i++)
            {
                published[i].AddEventHandler(manager, handlers[i]);
            }
        }

        private sealed class Sink
        {
            private readonly Recorder recorder;
            private readonly string name;

            public Sink(Recorder recorder, string name)
            {
                this.recorder = recorder;
                this.name = name;
            }

            public void On(object sender, EventArgs args)
            {
                recorder.workers[Thread.CurrentThread] = true;
                if (recorder.inHandler != null)
                {
                    recorder.inHandler(name, args);
                }
                recorder.log.Enqueue(Tuple.Create(name, args));
                recorder.events.Add(Tuple.Create(name, args));
            }
        }

        /// <summary>
        /// The next event of that name; events of other names before it are passed over.
        /// </summary>
        public T Next<T>(string name) where T : EventArgs
        {
            Tuple<string, EventArgs> e;
            do
            {
                Assert.True(events.TryTake(out e, 30000), "no " + name);
            }
            while (e.Item1 != name);
            return (T)e.Item2;
        }

        /// <summary>
        /// Every event of that name so far, taken by Next or not.
        /// </summary>
        public T[] All<T>(string name) where T : EventArgs
        {
            return log.Where(e => e.Item1 == name).Select(e => (T)e.Item2).ToArray();
        }

        /// <summary>
        /// The stage that ends the download run: the next DownLoadListEvent after START.
        /// </summary>
        public DownloadStage End()
        {
            DownloadStage stage;
            do
            {
                stage = Next<DownLoadListEventArgs>("DownLoadListEvent").downloadListStatus;
            }
            while (stage == DownloadStage.START);
            return stage;
        }

        public void Dispose()
        {
            for (int i = 0; i < published.Length; i++)
            {
                published[i].RemoveEventHandler(manager, handlers[i]);
            }
            foreach (Thread worker in workers.Keys.Where(t => t != Thread.CurrentThread))
            {
                worker.Join(30000);
            }
        }
    }
}
