using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Midavex.Base.Unity
{
    /// <summary>
    /// Runs SDK work on worker threads and hands answers back to the main thread through a queue
    /// that KGApplication drains in a coroutine.
    /// </summary>
    public class KGAsyncManager
    {
        public static KGAsyncManager instance { get; private set; }
        public static int mainThreadId { get; set; }

        public static bool isMainThread
        {
            get { return Thread.CurrentThread.ManagedThreadId == mainThreadId; }
        }

        private readonly Queue<Action> mainThreadActions = new Queue<Action>();

        public KGAsyncManager()
        {
            instance = this;
        }

        public void QueueOnMainThread(Action action)
        {
            lock (mainThreadActions)
            {
                mainThreadActions.Enqueue(action);
            }
        }

        public void RunAsync(Action action)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    KGDebug.Exception(e);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs the oldest queued main-thread action; false when the queue is empty.
        /// </summary>
        internal bool RunQueuedAction()
        {
            Action action;
            lock (mainThreadActions)
            {
                if (mainThreadActions.Count == 0)
                    return false;
                action = mainThreadActions.Dequeue();
            }

            try
            {
                action();
            }
            catch (Exception e)
            {
                KGDebug.Exception(e);
            }
            return true;
        }

        /// <summary>
        /// Drains the queue every frame. The thread running it is the main thread.
        /// </summary>
        public IEnumerator MainThreadActionCoroutine()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            while (true)
            {
                while (RunQueuedAction())
                {
                }
                yield return null;
            }
        }

        public void OnDisable()
        {
            lock (mainThreadActions)
            {
                mainThreadActions.Clear();
            }
        }
    }
}
