/*
 * Runs work on the async manager's worker thread and hands back the outcome. The outcome goes
 * either to a callback queued onto the main thread or through a KGFuture that is produced on the
 * worker. Exceptions thrown by the task are caught inside the worker. The KGApiResult overloads
 * turn them into a ClientException result that carries the message. The generic overloads log the
 * exception and use default(T), and the Action overload logs it and still produces the future.
 * When KGApplication.asyncManager is null, most overloads log an error and return at once.
 */
using System;
using UnityEngine;
using KGDebug = Midavex.Base.KGDebug;
using KGBase = Midavex.Base;
using KGUnity = Midavex.Base.Unity;

namespace Midavex.SDK.Internal
{
    internal sealed class Async
    {
        /// <summary>
        /// Only logs an error when it is called on the main thread; it neither throws nor stops the
        /// caller.
        /// </summary>
        public static void EnsureWorkerThread()
        {
            if (!KGBase.Unity.KGAsyncManager.isMainThread)
                return;
            KGDebug.Error("This API must be executed in worker thread.");
        }
        public static void RunAsync(System.Func<Midavex.Base.KGApiResult> task, Action<Midavex.Base.KGApiResult> callback)
        {
            // When no manager exists the callback is never invoked, so a caller that waits for it
            // will not be notified.
            if (KGApplication.asyncManager == null)
            {
                KGDebug.Error("AsyncManager.instance is null");
                return;
            }

            KGApplication.asyncManager.RunAsync(() =>
            {
                Midavex.Base.KGApiResult result;
                try
                {
                    result = task();
                }
                catch (System.Exception e)
                {
                    // Any exception becomes a ClientException result, so the callback always
                    // receives a non-null KGApiResult unless the task itself returns null.
                    result = Midavex.Base.KGApiResult.Create(KGBase.KGResultCode.ClientException, e.Message);
                }
                finally
                {

                }
                // Delivery is queued back to the main thread, so the callback never runs on the
                // worker.
                KGApplication.asyncManager.QueueOnMainThread(() =>
                {
                    if (callback != null)
                        callback(result);
                });
            });
        }

        public static void RunAsync<T>(System.Func<T> task, Action<T> callback)
        {
            if (KGApplication.asyncManager == null) {
                KGDebug.Error("AsyncManager.instance is null");
            }

            KGApplication.asyncManager.RunAsync(() =>
            {
                T result = default(T);
                // On failure, result keeps default(T), for example null for a class or 0 for an
                // int, and so cannot be told apart from a genuine default value.
                try { result = task(); } catch (System.Exception e) { KGDebug.Exception(e); }

                KGApplication.asyncManager.QueueOnMainThread(() =>
                {
                    if (callback != null)
                        callback(result);
                });
            });
        }

        /// <summary>
        /// The future is produced on the worker thread rather than queued to the main thread;
        /// callers get null when there is no manager and must check before calling Acquire.
        /// </summary>
        public static KGUnity.KGFuture<Midavex.Base.KGApiResult> RunAsync(System.Func<Midavex.Base.KGApiResult> task)
        {
            if (KGApplication.asyncManager == null) {
                KGDebug.Error("AsyncManager.instance is null");
                return null;
            }

            var ft = new KGUnity.KGFuture<Midavex.Base.KGApiResult>();
            KGApplication.asyncManager.RunAsync(() =>
            {
                Midavex.Base.KGApiResult result;
                try
                {
                    result = task();
                }
                catch (System.Exception e)
                {
                    result = Midavex.Base.KGApiResult.Create(KGBase.KGResultCode.ClientException, e.Message);
                }
                finally
                {

                }
                ft.Produce(result);
            });

            return ft;
        }

        public static KGUnity.KGFuture<T> RunAsync<T>(System.Func<T> task)
        {
            if (KGApplication.asyncManager == null) {
                KGDebug.Error("AsyncManager.instance is null");
                return null;
            }

            var ft = new KGUnity.KGFuture<T>();
            KGApplication.asyncManager.RunAsync(() =>
            {
                T result = default(T);
                try { result = task(); } catch (System.Exception e) { KGDebug.Exception(e); }

                ft.Produce(result);
            });

            return ft;
        }

        public static KGUnity.KGFuture<object> RunAsync(Action task)
        {
            if (KGApplication.asyncManager == null) {
                KGDebug.Error("AsyncManager.instance is null");
                return null;
            }

            var ft = new KGUnity.KGFuture<object>();
            KGApplication.asyncManager.RunAsync(() =>
            {
                try { task(); } catch (System.Exception e) { KGDebug.Exception(e); }
                // A fresh object is produced even when the task threw, so anyone waiting on the
                // future is released; its value carries no information.
                ft.Produce(new object());
            });

            return ft;
        }
    }
}
