/*
 * Routes SDK calls from Unity code to a platform backend picked once by Initialize and held in
 * static fields that every method shares. Each request helper builds a KGRequestContext and ends
 * in the core Request<T>(ctx, request, callback), which decides whether the backend call runs
 * inline, through the backend's own async path, or as a background job via Async.RunAsync. The
 * wrappers copy code, description and message from the raw result into a KGResult. They pass
 * successful content to a caller-supplied parser and still invoke the final callback when parsing
 * throws or the parser never reports. The blocking variants return a value that the callback
 * places into a KGFuture. Initialize must run before any request or handler registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using KGDebug = Midavex.Base.KGDebug;
using KGBase = Midavex.Base;
using KGUnity = Midavex.Base.Unity;
using System.Threading;

namespace Midavex.SDK.Internal
{
    internal class InterfaceBroker
    {
    /// <summary>
    /// Backend chosen by Initialize and null until then; the core Request checks it, but
    /// RegisterNotiHandler and UnregisterNotiHandler use it without a check.
    /// </summary>
    static internal IRequestable impl = null;
    /// <summary>
    /// Same object as impl when the backend also implements INotifiable, otherwise null;
    /// NotifyResponse drops responses while it is null.
    /// </summary>
    static internal INotifiable notifyReceiver = null;

    public static void Initialize()
    {
        // Android gets the async broker and iOS its own broker; the Windows editor and every other
        // platform share the native one.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                impl = InterfaceBrokerAsync.Create();
                break;

            case RuntimePlatform.IPhonePlayer:
                impl = InterfaceBrokerIos.Create();
                break;

            case RuntimePlatform.WindowsEditor:
                impl = InterfaceBrokerNative.Create();
                break;

            default:
                impl = InterfaceBrokerNative.Create();
                break;
        }

        // The as-cast yields null instead of throwing when the backend cannot receive
        // notifications.
        notifyReceiver = impl as INotifiable;

        KGDebug.Debug("impl : " + impl.GetType().Name);

        if (notifyReceiver != null)
            KGDebug.Verbose("receiver : " + notifyReceiver.GetType().Name);
        else
            KGDebug.Verbose("receiver not found");
    }

    public static void Request<T>(KGRequestContext<T> ctx, KGRawRequest request, Action<KGRawResult> _callback)
    {
        // A fresh random number per call, used only to pair this request's log line with its
        // response line; two calls can draw the same value.
        int requestId = new System.Random().Next();
        int threadId = Thread.CurrentThread.ManagedThreadId;
        KGDebug.Debug("request[rid" + requestId + "][tid" + threadId + "] : " + request.BuildForProtocolV1());

        // The request line is logged before this check. Wrappers going through Request<T>(ctx,
        // callback) or RequestGet catch the exception and turn it into a failed result.
        if (impl == null) { 
            KGDebug.Warning("InterfaceBroker::Request - not initialized, request ignored");
            throw new InvalidOperationException("MidavexSDK not initialized");
        }

        // Wraps the caller's callback so each response is logged under the same request id; a null
        // callback is tolerated.
        Action<KGRawResult> callback = (KGRawResult response) =>
        {
            KGDebug.Debug("response[rid" + requestId + "] : " + response.rawString);
            if (_callback != null)
                _callback(response);
            else
                KGDebug.Verbose("Callback -> null");
        };

        // With async support, getters run inline, so the callback fires before Request returns;
        // everything else uses the backend's async call.
        if (impl.isAsyncSupported)
        {
            if (ctx.isGetter)
                callback(impl.SynchronousRequest(ctx, request));
            else
                impl.AsynchronousRequest(ctx, request, callback);
        }
        else
        {
            // Without async support, isGetter is ignored and the URI decides. "user.getName"
            // contains ".get" and runs inline, while "user.setName" matches neither substring and
            // runs on a background job.
            if (ctx.uri.Contains(".get") || ctx.uri.Contains(".is"))
            {
                callback(impl.SynchronousRequest(ctx, request));
            }
            else
            {
                Async.RunAsync(() => { return impl.SynchronousRequest(ctx, request); }, callback);
            }
        }
    }

    public static void RegisterNotiHandler(string uri, Action<KGRawResult> callback)
    {
        KGDebug.Verbose("InterfaceBroker::RegisterNotiHandler - " + uri);
        impl.RegisterNotiHandler(uri, callback);
    }

    public static void UnregisterNotiHandler(string uri)
    {
        KGDebug.Verbose("InterfaceBroker::UnregisterNotiHandler - " + uri);
        impl.UnregisterNotiHandler(uri);
    }

    /// <summary>
    /// Hands a raw response string from the platform side to the notification receiver.
    /// </summary>
    public static void NotifyResponse(string response)
    {
        if (notifyReceiver == null) {
            KGDebug.Warning("NotifyReceiver -> null : " + response);
            return;
        }

        notifyReceiver.OnResponse(response);
    }

    /// <summary>
    /// Builds the raw request from ctx.uri and ctx.args. An APINotExists result is logged but still
    /// forwarded. Any exception thrown synchronously by the core call, including the
    /// not-initialized one, reaches the callback as a ClientException result with the exception
    /// text and empty content.
    /// </summary>
    public static void Request<T>(KGRequestContext<T> ctx, Action<KGRawResult> callback)
    {
        KGRawRequest req = new KGRawRequest() { scheme = ctx.uri, content = ctx.args };
        try
        {
            InterfaceBroker.Request<T>(ctx, req, (rawResult) =>
            {
                if (rawResult.code == KGResultCode.APINotExists)
                {
                    KGDebug.Error("API NOT EXISTS!!! : " + ctx.uri);
                }
                callback(rawResult);
            });
        }
        catch (Exception e)
        {
            KGDebug.Exception(e);
            callback(KGRawResult.CreateFromRawData(KGResultCode.ClientException, e.ToString(), new Dictionary<string, object>()));
        }
    }

    /// <summary>
    /// The params delegate is invoked immediately on the calling thread. Only code, description and
    /// message are kept, and any content is discarded.
    /// </summary>
    public static KGResult RequestSync(string uri, Func<Dictionary<string, object>> @params)
    {
        var ft = new KGUnity.KGFuture<KGResult>();
        KGResult result = new KGResult();
        var ctx = new KGRequestContext<int>()
        {
            uri = uri,
            args = @params(),
            isGetter = true,
            futureWithoutContent = ft,
        };

        InterfaceBroker.Request(ctx, rawResult =>
        {
            result.code = rawResult.code;
            result.description = rawResult.description;
            result.message = rawResult.message;
            ft.Produce(result);
        });

        // Returns the KGResult that the callback put into the future; isGetter is set so that, on
        // backends with async support, the callback has already run here.
        return ft.Acquire();
    }

    public static T RequestGet<T>(string uri)
    {
        return RequestGet<T>(uri, new Dictionary<string, object>());
    }

    /// <summary>
    /// Returns the value of the first content entry; that entry is only a definite key when the
    /// content holds a single entry. A failure code, an empty content (First throws) or a bad cast
    /// all yield default(T).
    /// </summary>
    public static T RequestGet<T>(string uri, Dictionary<string, object> args)
    {
        var ft = new KGUnity.KGFuture<T>();
        KGResult result = new KGResult();
        var ctx = new KGRequestContext<int>()
        {
            uri = uri,
            args = args,
            isGetter = true, 
        };

        // Catches throws from the core call itself, such as the not-initialized case, so the
        // caller still gets default(T).
        try
        {
        InterfaceBroker.Request(ctx, new KGRawRequest() { scheme = ctx.uri, content = ctx.args }, rawResult =>
        {
            if (rawResult.code == KGResultCode.APINotExists) KGDebug.Error("API NOT EXISTS!!! : " + uri);
            if (rawResult.code == KGResultCode.Success)
            {
				try {
					var first = rawResult.content.First().Value;
					// Boxed numbers must be unboxed to their exact type, so a boxed int 5 cast
					// straight to long would throw; Convert.ToInt64 turns it into 5L. Every other
					// T uses a direct cast, so the stored type must match.
					if (typeof(T) == typeof(System.Int64))
						ft.Produce((T)(object)Convert.ToInt64(first));
					else
						ft.Produce((T)first);
				} catch (Exception e) {
					KGDebug.Error(uri);
					KGDebug.Exception(e);
					ft.Produce(default(T));
				}
            }
            else
                ft.Produce(default(T));
        });
        }
        catch (Exception e)
        {
            KGDebug.Exception(e);
            ft.Produce(default(T));
        }

        return ft.Acquire();
    }

    /// <summary>
    /// The initializer runs before the request is sent. On success, responseHandler parses the
    /// content and calls the continuation it is given to deliver the result. On a failure code the
    /// handler is skipped and the callback receives the failed KGResult.
    /// </summary>
    public static void Request(string uri, Func<Dictionary<string, object>> initializer, Action<Dictionary<string, object>, Action> responseHandler, Action<KGResult> callback)
    {
        var result = new KGResult();
        var ctx = new KGRequestContext<int>()
        {
            uri = uri,
            args = initializer(),
        };

        InterfaceBroker.Request(ctx, rawResult =>
        {
            // Set only after the callback returns, so the fallback call below runs only when the
            // handler never invoked its continuation or it threw first.
            bool hasValue = false;
            try
            {
                result.code = rawResult.code;
                result.description = rawResult.description;
                result.message = rawResult.message;

                if (result.code == KGResultCode.Success)
                {
                    responseHandler(rawResult.content, () =>
                    {
                        callback(result);
                        hasValue = true;
                    });
                }
            }
            catch (Exception e)
            {
                result.code = KGResultCode.ClientException;
                result.description = uri + "\r\n" + e.Message;
                SendAPIErrorLog(uri, result);
                Debug.LogException(e);
            }

            if (!hasValue)
            {
                callback(result);
            }
        });
    }

    /// <summary>
    /// Same flow as the parameterless version, with one parsed value; when the handler never
    /// delivers, the callback gets default(T1).
    /// </summary>
    public static void Request<T1>(string uri, Func<Dictionary<string, object>> initializer, Action<Dictionary<string, object>, Action<T1>> responseHandler, Action<KGResult, T1> callback)
    {
        var result = new KGResult();
        var ctx = new KGRequestContext<T1>()
        {
            uri = uri,
            args = initializer(),
        };
        InterfaceBroker.Request(ctx, rawResult =>
        {
            bool hasValue = false;
            try
            {
                result.code = rawResult.code;
                result.description = rawResult.description;
                result.message = rawResult.message;

                if (result.code == KGResultCode.Success)
                {
                    responseHandler(rawResult.content, (r1) =>
                    {
                        callback(result, r1);
                        hasValue = true;
                    });
                }
            }
            catch (Exception e)
            {
                result.code = KGResultCode.ClientException;
                result.description = uri + "\r\n" + e.Message;
                SendAPIErrorLog(uri, result);
                Debug.LogException(e);
            }

            if (!hasValue)
            {
                callback(result, default(T1));
            }
        });
    }

    /// <summary>
    /// Two-value form of the same pattern; the fallback passes default for both values.
    /// </summary>
    public static void Request<T1, T2>(string uri, Func<Dictionary<string, object>> initializer, Action<Dictionary<string, object>, Action<T1, T2>> responseHandler, Action<KGResult, T1, T2> callback)
    {
        var result = new KGResult();
        var ctx = new KGRequestContext<T1>()
        {
            uri = uri,
            args = initializer(),
        };
        InterfaceBroker.Request(ctx, rawResult =>
        {
            bool hasValue = false;
            try
            {
                result.code = rawResult.code;
                result.description = rawResult.description;
                result.message = rawResult.message;

                if (result.code == KGResultCode.Success)
                {
                    responseHandler(rawResult.content, (r1, r2) =>
                    {
                        callback(result, r1, r2);
                        hasValue = true;
                    });
                }
            }
            catch (Exception e)
            {
                result.code = KGResultCode.ClientException;
                result.description = uri + "\r\n" + e.Message;
                SendAPIErrorLog(uri, result);
                Debug.LogException(e);
            }

            if (!hasValue)
            {
                callback(result, default(T1), default(T2));
            }
        });
    }

    /// <summary>
    /// Three-value form; failure codes and parser exceptions reach the callback with all three
    /// values defaulted.
    /// </summary>
    public static void Request<T1, T2, T3>(string uri, Func<Dictionary<string, object>> initializer, Action<Dictionary<string, object>, Action<T1, T2, T3>> responseHandler, Action<KGResult, T1, T2, T3> callback)
    {
        var result = new KGResult();
        var ctx = new KGRequestContext<T1>()
        {
            uri = uri,
            args = initializer(),
        };
        InterfaceBroker.Request(ctx, rawResult =>
        {
            bool hasValue = false;
            try
            {
                result.code = rawResult.code;
                result.description = rawResult.description;
                result.message = rawResult.message;

                if (result.code == KGResultCode.Success)
                {
                    responseHandler(rawResult.content, (r1, r2, r3) =>
                    {
                        callback(result, r1, r2, r3);
                        hasValue = true;
                    });
                }
            }
            catch (Exception e)
            {
                result.code = KGResultCode.ClientException;
                result.description = uri + "\r\n" + e.Message;
                SendAPIErrorLog(uri, result);
                Debug.LogException(e);
            }

            if (!hasValue)
            {
                callback(result, default(T1), default(T2), default(T3));
            }
        });
    }

    /// <summary>
    /// Four-value form of the same pattern, with KGBase.Action as the callback type.
    /// </summary>
    public static void Request<T1, T2, T3, T4>(string uri, Func<Dictionary<string, object>> initializer, Action<Dictionary<string, object>, Action<T1, T2, T3, T4>> responseHandler, KGBase.Action<KGResult, T1, T2, T3, T4> callback)
    {
        var result = new KGResult();
        var ctx = new KGRequestContext<T1>()
        {
            uri = uri,
            args = initializer(),
        };
        InterfaceBroker.Request(ctx, rawResult =>
        {
            bool hasValue = false;
            try
            {
                result.code = rawResult.code;
                result.description = rawResult.description;
                result.message = rawResult.message;

                if (result.code == KGResultCode.Success)
                {
                    responseHandler(rawResult.content, (r1, r2, r3, r4) =>
                    {
                        callback(result, r1, r2, r3, r4);
                        hasValue = true;
                    });
                }
            }
            catch (Exception e)
            {
                result.code = KGResultCode.ClientException;
                result.description = uri + "\r\n" + e.Message;
                SendAPIErrorLog(uri, result);
                Debug.LogException(e);
            }

            if (!hasValue)
            {
                callback(result, default(T1), default(T2), default(T3), default(T4));
            }
        });
    }

    /// <summary>
    /// Behaves like RequestAsync with no content handler and no callback, so the result is
    /// available only through the returned future.
    /// </summary>
    public static KGUnity.KGFuture<KGResult> Request(string uri, Func<Dictionary<string, object>> @params, Action<KGResult> exceptionHandler = null)
    {
        return RequestAsync(uri, @params, null, null);
    }

    public static KGUnity.KGFuture<KGResult> RequestAsync(string uri, Func<Dictionary<string, object>> @params, Action<KGResult> callback)
    {
        return RequestAsync(uri, @params, null, callback);
    }

    /// <summary>
    /// Returns the future at once; on the inline paths it may already hold its result. onContent
    /// runs only on success with non-null content. A throw inside it becomes a ClientException
    /// result, and the callback and the future still receive that result.
    /// </summary>
    public static KGUnity.KGFuture<KGResult> RequestAsync(string uri, Func<Dictionary<string, object>> @params, Action<Dictionary<string, object>> onContent, Action<KGResult> callback)
    {
        var result = new KGResult();
        var ft = new KGUnity.KGFuture<KGResult>();

        var ctx = new KGRequestContext<object>()
        {
            uri = uri,
            args = @params(),
            callback = callback == null ? (Action<KGResult>)null : (x) => callback(x),
            futureWithoutContent = ft,
        };

        InterfaceBroker.Request(ctx, rawResult =>
        {
            try
            {
                result.code = rawResult.code;
                result.description = rawResult.description;
                result.message = rawResult.message;

                if (result.code == KGResultCode.Success)
                {
                    if (onContent != null && rawResult.content != null)
                        onContent(rawResult.content);
                }
            }
            catch (System.Exception e)
            {
                result.code = KGResultCode.ClientException;
                result.description = uri + "\r\n" + e.Message;
                SendAPIErrorLog(uri, result);
                UnityEngine.Debug.LogException(e);
            }

            // The callback runs first, then the future is filled with the same KGResult object.
            if (callback != null)
                callback(result);
            ft.Produce(result);
        });

        return ft;
    }

    /// <summary>
    /// Adapts a handler taking code, description and content to the raw-result notification form.
    /// </summary>
    public static void RegisterNotiHandler(string uri, Action<int, string, Dictionary<string, object>> responseHandler)
    {
        RegisterNotiHandler(uri, (result) =>
        {
            responseHandler(result.code, result.description, result.content);
        });
    }

    /// <summary>
    /// URIs containing "SendLog" are skipped, so failures of those calls produce no further error
    /// log.
    /// </summary>
    private static void SendAPIErrorLog(string uri, KGResult result)
    {
        if (uri.Contains("SendLog"))
            return;

        KGDebug.Debug("InterfaceBroker::SendAPIErrorLog : " + uri);
        // Logs under "unityAPIError" with the URI and a nested "result" dictionary holding only
        // the code and description.
        KGLog.WriteBasicLogForException("unityAPIError", uri, "", new Dictionary<string, object>() {
            {
                "result", new Dictionary<string, object>()
                {
                    { "code", result.code },
                    { "description", result.description },
                }
            }
        });
    }
	}
}
