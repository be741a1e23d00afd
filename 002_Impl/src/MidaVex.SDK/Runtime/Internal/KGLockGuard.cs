using System;
using System.Threading;

namespace Midavex.Base
{
    /// <summary>
    /// <p> Object extension class for lock (lock, sync). </p>
    /// </summary>
    internal static class KGLockGuard
    {
        /// <summary>
        /// <p>Lock object that was executed in locked code block.</p>
        /// <p>It is same Monitor.Enter().Exit().</p>
        /// </summary>
        /// <param name="obj">locked object</param>
        /// <param name="action">Code block</param>
        public static void Lock(this object obj, Action action)
        {
            // Falls back to a fixed debug label when the caller gives none.
            Lock(obj, "KGLockGuard", action);
        }

        /// <summary>
        /// <p>Lock object that was executed in locked code block.</p>
        /// <p>It is same Monitor.Enter().Exit().</p>
        /// </summary>
        /// <param name="obj">locked object</param>
        /// <param name="msg">debug message</param>
        /// <param name="action">Code block</param>
        public static void Lock(this object obj, String msg, Action action)
        {
            KGDebug.Enter(msg + " - EnterLock");
            // Enter sits before the try so that Exit never runs on a lock that was not taken.
            Monitor.Enter(obj);
            try
            {
                action();
            }
            finally
            {
                // Runs even when action throws; the LeaveLock log below is then skipped because
                // the exception propagates.
                Monitor.Exit(obj);
            }
            KGDebug.Leave(msg + " - LeaveLock");
        }
    }
}
