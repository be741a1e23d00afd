using System.Threading;

namespace Midavex.Base.Unity
{
    /// <summary>
    /// A value produced once (by a broker answer) and awaited by Acquire.
    /// </summary>
    public class KGFuture<T>
    {
        private readonly object sync = new object();
        private bool produced;
        private T value;

        public void Produce(T value)
        {
            lock (sync)
            {
                this.value = value;
                produced = true;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>
        /// Waits for the value. On the main thread the answer may itself be queued to the main thread,
        /// so the main-thread queue keeps running while it waits.
        /// </summary>
        public T Acquire()
        {
            while (true)
            {
                lock (sync)
                {
                    if (produced)
                        return value;
                    if (!KGAsyncManager.isMainThread)
                    {
                        Monitor.Wait(sync);
                        continue;
                    }
                }

                KGAsyncManager manager = KGAsyncManager.instance;
                if (manager == null || !manager.RunQueuedAction())
                {
                    lock (sync)
                    {
                        if (!produced)
                            Monitor.Wait(sync, 1);
                    }
                }
            }
        }
    }
}
