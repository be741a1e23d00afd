/*
 * Answers SDK requests in-process by reflecting over two loaded assemblies. A request scheme's
 * host, such as "Session.login", names a class and a member. DispatchedJob finds a matching type,
 * then either invokes a method or reads or writes a property. For a method it converts content
 * entries into typed arguments and wraps a final callback parameter with a CreateAction helper.
 * AsynchronousRequest runs that dispatch as a background job and queues results to the main
 * thread, and SynchronousRequest waits on it through a future. Initialize must run first: it fills
 * the static assembly list, publishes shared data and logging hooks to KGPlatform, and creates the
 * persistent GameObject that drives lifecycle notifications.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

using Midavex.Base;
using Midavex.Base.Unity;
using Midavex.Impl;
using Midavex.Impl.Common;
using Midavex.Impl.Internal;

using MethodInfo = System.Reflection.MethodInfo;
using PropertyInfo = System.Reflection.PropertyInfo;
using System.Linq;

namespace Midavex.SDK.Internal
{
	using UnityEngine;
    using Midavex.Impl.Unity;

    /// <summary>
    /// InterfaceBroker for unity native mode
    /// </summary>
    sealed internal class InterfaceBrokerNative : IRequestable
	{
        private static Assembly implAssembly { get; set; }
        private static Assembly unityAssembly { get; set; }
        /// <summary>
        /// Static, so all instances share the list set by the most recent Initialize. DispatchedJob
        /// walks it in order.
        /// </summary>
        private static List<Assembly> assemblies { get; set; }

		/// <summary>
        /// Create instance of InterfaceBrokerNative
		/// </summary>
		/// <returns></returns>
		public static InterfaceBrokerNative Create()
		{
			// Initialize is private, so Create is the way to get a ready broker; the public
			// constructor alone skips setup.
			var inst = new InterfaceBrokerNative();
			inst.Initialize();
			return inst;
		}

		public InterfaceBrokerNative() { }

		/// <summary>
		/// extend mono behaviour
		/// </summary>
		private class InterfaceBrokerNativeObject : MonoBehaviour
		{
			/// <summary>
			/// Unity calls OnDisable when the component is disabled or its object is destroyed.
			/// Because the object is marked DontDestroyOnLoad, scene changes do not trigger it.
			/// </summary>
			void OnDisable()
			{
                NZLifecycleListener.Notify(NZLifecycleEvent.APPLICATION_DESTROYED);
			}

			/// <summary>
			/// Unity calls Update once per frame, so lifecycle listeners get a per-frame tick for
			/// as long as the object lives.
			/// </summary>
			void Update()
			{
                NZLifecycleListener.Notify(NZLifecycleEvent.APPLICATION_UPDATE);
			}
		}

        /// <summary>
        /// Always true, so callers may use AsynchronousRequest.
        /// </summary>
        public bool isAsyncSupported { get { return true; } }

        public string protocolVersion { get { return ProtocolVersion.V2; } }

		/// <summary>
		/// Initialize
		/// </summary>
		private void Initialize()
		{
			KGDebug.Verbose("InterfaceBrokerNative::Initialize()");

            // Each assembly is found from a type it declares rather than loaded by name.
            implAssembly = Assembly.GetAssembly(typeof(NZAES256));
            unityAssembly = Assembly.GetAssembly(typeof(AssemblyTag));
            if (implAssembly == null) KGDebug.Error("Failed to load 'Midavex.Impl'");
            else KGDebug.Verbose("ImplAssembly : " + implAssembly);
            if (unityAssembly == null) KGDebug.Error("Failed to load 'Midavexs.Unity'");
            else KGDebug.Verbose("UnityAssembly : " + unityAssembly);

            // The Unity assembly is searched before the Impl assembly, so when both hold a
            // matching type, the Unity one is tried first.
            var list = new List<Assembly>();
            list.Add(unityAssembly);
            list.Add(implAssembly);
            assemblies = list;

            string jsonText = "";
            // Outside the editor the JSON comes from a TextAsset under Resources. In the editor
            // the same file is read from disk by its project-relative path.
            if (!UnityEngine.Application.isEditor)
                jsonText = Resources.Load<TextAsset>("Midavex/KGSharedData").text;
            else
                jsonText = System.IO.File.ReadAllText("Assets/Resources/Midavex/KGSharedData.json");
            // SharedData receives the raw JSON text, not a parsed object.
            KGPlatform.SharedData = jsonText;
            KGPlatform.isEditor = Application.isEditor;
            KGPlatform.isWindows = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer;
            // Platform-level logging is routed into KGDebug at matching levels, with LogOutput
            // mapped to Verbose.
            KGPlatform.LogException = (Exception e) => { KGDebug.Exception(e); };
            KGPlatform.LogOutput = (string e) => { KGDebug.Verbose(e); };
            KGPlatform.LogDebug = (string e) => { KGDebug.Debug(e); };
            KGPlatform.LogWarning = (string e) => { KGDebug.Warning(e); };
            KGPlatform.LogError = (string e) => { KGDebug.Error(e); };

            // LOADED is sent before the GameObject exists, so listeners hear it ahead of any
            // per-frame UPDATE tick.
            NZLifecycleListener.Notify(NZLifecycleEvent.APPLICATION_LOADED);

			GameObject gameObject = new GameObject("MidavexsSDK_Native");
			// DontDestroyOnLoad keeps the object, and with it the Update ticks, alive across scene
			// loads.
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			gameObject.AddComponent<InterfaceBrokerNativeObject>();
		}

        public void RegisterNotiHandler(string uri, Action<KGRawResult> callback)
        {
            KGDebug.Verbose("RegisterNotiHandler : " + uri);
            // Only four URIs are wired here; any other URI is logged and otherwise ignored. Each
            // branch attaches a listener that reports Success, with content whose shape depends on
            // the URI.
            if (uri == "Noti://Session.notifyOnlinePushMessage")
            {
                NZSession.RegisterOnlinePushListener((Dictionary<string, object> msg) =>
                {
                    // The push payload is nested under a single "message" key.
                    callback(KGRawResult.CreateFromRawData(
                        Midavex.Base.KGResultCode.Success,
                        "",
                        new Dictionary<string, object>()
                        {
                            { "message", msg }
                        }));
                });
            }
            else if(uri == "Noti://GameServer.notifyGameServerMessage")
            {
                NZGameServer.RegisterGameServerMessageListener((_uri, msg) =>
                {
                    // The content carries both the URI the game server sent and its payload.
                    callback(KGRawResult.CreateFromRawData(
                        Midavex.Base.KGResultCode.Success,
                        "",
                        new Dictionary<string, object>()
                        {
                            { "uri", _uri },
                            { "message", msg }
                        }));
                });
            }
            else if(uri == "Noti://GameServer.notifyConnectionState")
            {
                NZGameServer.RegisterGameServerConnectionListener((state, result) =>
                {
                    // The state enum is sent by name and the connection result as its dictionary.
                    callback(KGRawResult.CreateFromRawData(
                        Midavex.Base.KGResultCode.Success,
                        "",
                        new Dictionary<string, object>()
                        {
                            { "connectionState", state.ToString() },
                            { "connectionResult", result.GetDictionary() }
                        }));
                });
            }
            else if(uri == "Noti://MokChatManager.notifyChatMessage")
            {
                NZMokChatManager.RegisterChatMessageListener((Dictionary<string, object> msg) =>
                {
                    // Unlike the other branches, this one queues the callback to the main thread,
                    // and the chat dictionary itself becomes the content, not nested under a key.
                    KGAsyncManager.instance.QueueOnMainThread(() => callback(KGRawResult.CreateFromRawData(Midavex.Base.KGResultCode.Success, "", msg)));
                });
            }
        }

        public void UnregisterNotiHandler(string uri)
        {
            // Only logs; nothing is detached from the listeners attached above.
            KGDebug.Verbose("UnregisterNotiHandler : " + uri);
        }

        public void AsynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest req, Action<KGRawResult> callback)
        {
            try
            {
                // Dispatch runs off the calling thread.
                Async.RunAsync(() =>
                {
                    try
                    {
                        DispatchedJob(req, (x) =>
                        {
                            // CreateAction wrappers already queue their result once, so those
                            // results reach the caller after a second main-thread hop.
                            KGAsyncManager.instance.QueueOnMainThread(() =>
                            {
                                callback(x);
                            });
                        });
                    }
                    catch (Exception e)
                    {
                        // Exceptions raised inside DispatchedJob, including
                        // NotImplementedException when nothing matches, become error results on
                        // the main thread.
                        KGAsyncManager.instance.QueueOnMainThread(() =>
                        {
                            callback(KGRawResult.CreateFromException(e));
                        });
                    }
                });              
            }
            catch (Exception e)
            {
                // This catch only sees failures in starting the job. In that case the error result
                // is delivered on the caller's thread, not the main thread.
                KGDebug.Exception(e);
                callback(KGRawResult.CreateFromException(e));
            }
        }

        /// <summary>
        /// Resolves req.scheme to a type and member by case-insensitive name and delivers the
        /// outcome through callback. It returns once a matching method is invoked or a property is
        /// handled, and throws NotImplementedException when no assembly yields one.
        /// </summary>
        public void DispatchedJob(KGRawRequest req, Action<KGRawResult> callback)
        {
            // Example: a host of "Session.login" gives klass "nzSession" and method "login". A
            // host with no dot makes the [1] index throw IndexOutOfRangeException.
            var uri = new Uri(req.scheme);
            var klass = "nz" + uri.Host.Split('.')[0];
            var method = uri.Host.Split('.')[1];

            foreach (var assembly in assemblies)
            {
                if (assemblies == null) continue;
                // Substring(2) drops the first two characters of both names, so "nz" is never
                // compared. "nzSession" matches a type named NZSession, or any other type whose
                // name from the third character is "Session" in any case. The first such type in
                // GetTypes order wins.
                var c = (assembly.GetTypes()).Where(x => string.Compare(x.Name.Substring(2), klass.Substring(2), true) == 0).FirstOrDefault();
                if (c == null)
                {
                    // _class not found
                    continue;
                }
                // Methods match by name only, case-insensitively, and the first one found is
                // taken; overloads are not told apart by their parameters.
                var m = (c.GetMethods()).Where(x => string.Compare(x.Name, method, true) == 0).FirstOrDefault();
                if (m != null)
                {
                    // Slots that no content key fills stay null and are passed as null.
                    var args = new object[m.GetParameters().Length];

                    if (req.content != null)
                    {
                        foreach (var param in req.content)
                        {
                            // parameter check
                            var paramInfo = m.GetParameters().Where(x => string.Compare(x.Name, param.Key, true) == 0).FirstOrDefault();
                            // Content keys are matched to parameter names ignoring case; a key
                            // with no matching parameter is logged and skipped.
                            if (paramInfo == null)
                            {
                                KGDebug.Warning("Missing argument : " + param.Key);
                                continue;
                            }

                            // convert parameter if parameter is enum
                            if (paramInfo.ParameterType.IsEnum)
                            {

                                KGDebug.Verbose("Convert Enum Parameter / TargetType : " + paramInfo.ParameterType.Name);
                                // Flag enums can arrive as a string list: ["A","B"] is joined to
                                // "A,B", which Enum.Parse combines into A|B, ignoring case.
                                if (param.Value is List<string>)
                                {
                                    var data = (List<string>)param.Value;
                                    var value = String.Join(",", data.ToArray());
                                    args[paramInfo.Position] = Enum.Parse(paramInfo.ParameterType, value, true);
                                }
                                else
                                    args[paramInfo.Position] = Enum.Parse(paramInfo.ParameterType, param.Value.ToString(), true);
                            }
                            // convert parameter if parameter is KGObject
                            else if (paramInfo.ParameterType.IsSubclassOf(typeof(NZObject<string, object>)))
                            {
                                KGDebug.Verbose("KGObject : " + param.Value.GetType().FullName);
                                var paramTypes = new Type[] { typeof(Dictionary<string, object>) };
                                var paramValues = new object[] { param.Value };
                                // The parameter type is rebuilt through its Dictionary<string,
                                // object> constructor, so the content value must be such a
                                // dictionary for ctor.Invoke to accept it.
                                var ctor = paramInfo.ParameterType.GetConstructor(paramTypes);
                                args[paramInfo.Position] = ctor.Invoke(paramValues);
                            }
                            // convert parameter if parameter is list of KGObject
                            else if (paramInfo.ParameterType.IsGenericType &&
                                paramInfo.ParameterType.GetGenericArguments()[0].IsSubclassOf(typeof(NZObject<string, object>)))
                            {
                                // An empty collection of the parameter type is created and filled
                                // with one element per dictionary, each built through the element
                                // type's dictionary constructor by a reflected Add call.
                                var db = Activator.CreateInstance(paramInfo.ParameterType);
                                foreach (var d in (IEnumerable)param.Value)
                                {
                                    foreach (var xyz in (Dictionary<string, object>)d)
                                    {
                                        KGDebug.Verbose(xyz.Key + " : " + xyz.Value);
                                    }
                                    var invokeParams = new object[] { d };
                                    db.GetType().InvokeMember(
                                        "Add",
                                        BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.Public,
                                        Type.DefaultBinder, db,
                                        new object[] { Activator.CreateInstance(paramInfo.ParameterType.GetGenericArguments()[0], new object[] { d }) });
                                }
                                // db already has the parameter's type, so ChangeType hands back
                                // the same collection.
                                args[paramInfo.Position] = Convert.ChangeType(db, paramInfo.ParameterType);
                            }
                            // other types
                            else
                            {
                                // Other values are passed as they are, so their runtime type must
                                // already fit the parameter or Invoke throws.
                                args[paramInfo.Position] = param.Value;
                            }

                            if (param.Value != null)
                                KGDebug.Verbose(paramInfo.Position + " => " + args[paramInfo.Position].ToString());
                            else
                                KGDebug.Verbose(paramInfo.Position + " => null");
                        }
                    }

                    // create callback action if last parameter is callback
                    if (m.GetParameters().Length > 0 && m.GetParameters().Last().Name == "callback")
                    {
                        // Only a last parameter literally named "callback" gets this treatment.
                        // The number of generic arguments on its delegate type picks the wrapper;
                        // for example, an Action with two generic arguments gets CreateAction2.
                        var callbackParam = m.GetParameters().Last();
                        // With no ResponseId attribute, the key list is a single empty string. For
                        // a non-null value, UpdateContent reads an empty key as "make the value
                        // itself the content".
                        var responseIds = new string[] { "" };
                        var responseIdAttr = (ResponseIdAttribute)m.GetCustomAttributes(typeof(ResponseIdAttribute), true).FirstOrDefault();
                        if (responseIdAttr != null)
                            responseIds = responseIdAttr.id;

                        KGDebug.Verbose("ResponseKey : " + String.Join(", ", responseIds));

                        // GetMethod(string) finds only public methods, which is why the
                        // CreateAction wrappers are public. The three-argument case reads
                        // responseIds[1], so such methods need a ResponseId attribute with at
                        // least two ids.
                        var numOfGenericArgs = callbackParam.ParameterType.GetGenericArguments().Length;
                        object callbackAction = null;
                        if (numOfGenericArgs == 1)
                        {
                            callbackAction = typeof(InterfaceBrokerNative).GetMethod("CreateAction1")
                                .MakeGenericMethod(new Type[] { callbackParam.ParameterType.GetGenericArguments()[0] })
                                .Invoke(this, new object[] { callback, responseIds[0] });
                        }
                        else if (numOfGenericArgs == 2)
                        {
                            callbackAction = typeof(InterfaceBrokerNative).GetMethod("CreateAction2")
                                .MakeGenericMethod(new Type[] { callbackParam.ParameterType.GetGenericArguments()[0], callbackParam.ParameterType.GetGenericArguments()[1] })
                                .Invoke(this, new object[] { callback, responseIds[0] });
                        }
                        else if (numOfGenericArgs == 3)
                        {
                            callbackAction = typeof(InterfaceBrokerNative).GetMethod("CreateAction3")
                                .MakeGenericMethod(new Type[] { callbackParam.ParameterType.GetGenericArguments()[0], callbackParam.ParameterType.GetGenericArguments()[1], callbackParam.ParameterType.GetGenericArguments()[2] })
                                .Invoke(this, new object[] { callback, responseIds[0], responseIds[1] });
                        }
                        else if (numOfGenericArgs == 4)
                        {
                            callbackAction = typeof(InterfaceBrokerNative).GetMethod("CreateAction4")
                                .MakeGenericMethod(new Type[] { callbackParam.ParameterType.GetGenericArguments()[0], callbackParam.ParameterType.GetGenericArguments()[1], callbackParam.ParameterType.GetGenericArguments()[2], callbackParam.ParameterType.GetGenericArguments()[3] })
                                .Invoke(this, new object[] { callback, responseIds[0], responseIds[1], responseIds[2] });
                        }
                        // The wrapper overwrites whatever the content loop put in the last slot.
                        // When the delegate's generic-argument count is not handled above, the
                        // slot becomes null.
                        args[args.Length - 1] = callbackAction;
                    }
                    
                    if (m.IsStatic)
                    {
                        try
                        {
                            // The invoked method reports through the wrapped callback, not its
                            // return value, so the request gets a result only if that method calls
                            // it.
                            m.Invoke(null, args);
                            return;
                        }
                        catch (Exception e)
                        {
                            KGDebug.Error("Exception from Midavex.Impl");
                            KGDebug.Exception(e);
                            // Rethrowing lets AsynchronousRequest's inner catch turn the exception
                            // into an error result.
                            throw e;
                        }
                    }
                    else
                    {
                        // Instance methods on KGObject types are called on an object built from
                        // the request content.
                        if (m.DeclaringType.IsSubclassOf(typeof(NZObject<string, object>)))
                        {
                            KGDebug.Verbose(KGJson.ObjectToJson(req.content));

                            // if request is converted from KGObject, content must be converted
                            if (req.content.Keys.Count == 1 && req.content[req.content.Keys.First()] is Dictionary<string, object>)
                            {
                                req.content = (Dictionary<string, object>)req.content[req.content.Keys.First()];
                            }

                            var _obj = m.DeclaringType.GetConstructor(new System.Type[] { typeof(Dictionary<string, object>) }).Invoke(new object[] { req.content });
                            if (_obj == null)
                                KGDebug.Warning("Failed to create instance");
                            var _ret_ = m.Invoke(_obj, args);
                            return;
                        }
                        else
                        {
                            var _obj = Activator.CreateInstance(m.DeclaringType);
                            KGDebug.Verbose(_obj.ToString());
                        }
                    }
                }

                else
                {
                    // With no matching method, the name is read as a property accessor. "getLevel"
                    // looks up Level as a getter, "isReady" looks up isReady itself as a getter,
                    // and "setLevel" looks up Level as a setter. Any other name is tried unchanged
                    // as a setter.
                    var refinedName = method;
                    var isGetOrIs = false;
                    if (refinedName.StartsWith("get"))
                    {
                        refinedName = refinedName.Substring(3);
                        isGetOrIs = true;
                    }
                    else if (refinedName.StartsWith("is"))
                        isGetOrIs = true;
                    else if (refinedName.StartsWith("set"))
                        refinedName = refinedName.Substring(3);

                    // The search covers public static and instance properties, ignoring case.
                    var p = (c.GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)).Where(x => string.Compare(x.Name, refinedName, true) == 0).FirstOrDefault();
                    if (p != null)
                    {
                        object val = null;
                        if (isGetOrIs)
                        {
                            // Static getters are read directly. Instance getters need an object
                            // built by a constructor that takes the content dictionary.
                            if (p.GetGetMethod().IsStatic)
                                val = p.GetValue(null, null);
                            else
                            {
                                var obj = Activator.CreateInstance(p.DeclaringType, req.content);
                                val = p.GetValue(obj, null);
                            }

                            if (val is NZObject<string, object>)
                            {
                                // KGObject values are turned into plain dictionaries through a
                                // JSON round trip before being returned.
                                val = KGJson.JsonToObject<Dictionary<string, object>>(KGJson.ObjectToJson(val));
                            }

                            var data = new Dictionary<string, object>();
                            // The content has one entry, keyed by the property's first ResponseId
                            // or by its name, e.g. {"Level": 3}.
                            var key = GetResponseKey(p);
                            KGDebug.Verbose("Raw : " + KGJson.ObjectToJson(val));
                            KGDebug.Verbose("Content : " + KGJson.ObjectToJson(data));
                            data[key] = val;
                            var ret = KGRawResult.CreateFromRawData(Base.KGResultCode.Success, "", data);
                            callback(ret);
                        }
                        else
                        {
                            if (p.GetSetMethod().IsStatic)
                            {
                                // The value assigned is the first content entry in enumeration
                                // order, whatever its key.
                                p.SetValue(null, req.content.First().Value, null);
                            }
                            // The setter path reports Success with empty content.
                            callback(KGRawResult.CreateFromRawData(Base.KGResultCode.Success, "", new Dictionary<string, object>()));
                        }
                        return;
                    }
                }
            }

            // Reached when no assembly produced a handled method or property.
            throw new System.NotImplementedException("Implementation Not Found : " + uri);
        }

        /// <summary>
        /// Defaults to the member's name; a ResponseId attribute overrides it with its first id.
        /// </summary>
        private string GetResponseKey(MemberInfo member)
        {
            var key = member.Name;
            var responseIdAttr = (ResponseIdAttribute)member.GetCustomAttributes(typeof(ResponseIdAttribute), true).FirstOrDefault();
            if (responseIdAttr != null)
                key = responseIdAttr.id[0];
            return key;
        }

        /// <summary>
        /// Works with RefineResponse recursively. KGObjects become dictionaries whose values are
        /// refined in turn, lists of KGObjects become lists of such dictionaries, and other values
        /// are returned unchanged.
        /// </summary>
        private object RefineObject(object value)
        {
            if (value is NZObject<string, object>)
            {
                var o = (NZObject<string, object>)value;
                return RefineResponse((Dictionary<string, object>)o.GetDictionary());
            }
            else if (value.GetType().IsGenericType &&
                     value.GetType().GetGenericArguments()[0].IsSubclassOf(typeof(NZObject<string, object>)))
            {
                var list = (List<object>)value;
                var retList = new List<Dictionary<string, object>>();
                foreach (var x in list)
                {
                    retList.Add((Dictionary<string, object>)RefineObject(x));
                }
                return retList;
            }
            else
                return value;
        }

        /// <summary>
        /// Builds a new dictionary rather than editing the input, refining each value through
        /// RefineObject.
        /// </summary>
        private Dictionary<string, object> RefineResponse(Dictionary<string, object> value)
        {
            var dict = new Dictionary<string, object>();
            foreach (var p in value)
            {
                dict[p.Key] = RefineObject(p.Value);
            }
            return dict;
        }
            
        /// <summary>
        /// Builds an Action&lt;T1&gt; for callbacks whose only argument is the result. Code,
        /// description and message are forwarded with null content. If the cast or queuing throws,
        /// the exception is only logged and callback is not called.
        /// </summary>
        public object CreateAction1<T1>(Action<KGRawResult> callback, string responseKey)
        {
            return new Action<T1>((x) =>
            {
                try
                {
                    var result = (NZResult)(object)x;
                    KGApplication.asyncManager.QueueOnMainThread(() =>
                    {
                        callback(KGRawResult.CreateFromRawData(result.code, result.description, null, result.message));
                    });
                }
                catch (Exception e)
                {
                    KGDebug.Exception(e);
                }
            });
        }

        /// <summary>
        /// Stores value under key, turning KGObjects and lists of them into plain dictionaries.
        /// With an empty key, a KGObject or other non-null value replaces content entirely with its
        /// JSON-derived dictionary, which is why content is passed by ref. Add throws on a key
        /// already present, so the keys passed for one result must differ.
        /// </summary>
        private void UpdateContent(ref Dictionary<string, object> content, string key, object value)
        {
            if (value == null)
            {
                content.Add(key, null);
            }
            // KGObject
            else if (value.GetType().IsSubclassOf(typeof(NZObject<string, object>)))
            {
                var o = (NZObject<string, object>)value;
                KGDebug.Verbose(KGJson.ObjectToJson((Dictionary<string, object>)o.GetDictionary()));
                if (!string.IsNullOrEmpty(key))
                {
                    content.Add(key, (Dictionary<string, object>)o.GetDictionary());
                }
                else
                {
                    // Replacing content drops entries added by earlier calls. For example, in
                    // CreateAction3 with key1 "a" and key2 empty, z's fields replace the "a"
                    // entry.
                    content = KGJson.JsonToObject<Dictionary<string, object>>(KGJson.ObjectToJson((Dictionary<string, object>)o.GetDictionary()));
                }
            }
            // List<KGObject>
            else if (value.GetType().IsGenericType &&
                     value.GetType().GetGenericArguments()[0].IsSubclassOf(typeof(NZObject<string, object>)))
            {
                var list = new List<object>();
                foreach (var x in (IEnumerable)value)
                {
                    var o = (NZObject<string, object>)x;
                    // Each element is round-tripped through JSON, so the list holds plain
                    // dictionaries rather than the objects themselves.
                    list.Add(KGJson.JsonToObject<Dictionary<string, object>>(KGJson.ObjectToJson((Dictionary<string, object>)o.GetDictionary())));
                }
                if (!string.IsNullOrEmpty(key))
                {
                    content.Add(key, list);
                }
            }
            // other type
            else
            {
                if (!string.IsNullOrEmpty(key))
                {
                    content.Add(key, value);
                }
                else
                    content = KGJson.JsonToObject<Dictionary<string, object>>(KGJson.ObjectToJson(value));
            }
        }
        /// <summary>
        /// Create Action with 3 params
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <typeparam name="T3"></typeparam>
        /// <param name="callback"></param>
        /// <param name="key1"></param>
        /// <param name="key2"></param>
        /// <returns></returns>
        public object CreateAction3<T1, T2, T3>(Action<KGRawResult> callback, string key1, string key2)
        {
            // A failed result forwards only its status with null content. On success, y and z are
            // stored under key1 and key2; for example, keys "user" and "items" give {"user":
            // {...}, "items": [...]}. Exceptions here are not caught inside the wrapper, so they
            // reach whoever invoked it.
            return new Action<T1, T2, T3>((x, y, z) =>
            {
                var result = (NZResult)(object)x;
                var content = new Dictionary<string, object>();
                if (!result.isSuccess)
                {
                    KGApplication.asyncManager.QueueOnMainThread(() =>
                    {
                        callback(KGRawResult.CreateFromRawData(result.code, result.description, null, result.message));
                    });
                    return;
                }

                UpdateContent(ref content, key1, y);
                UpdateContent(ref content, key2, z);

                KGApplication.asyncManager.QueueOnMainThread(() =>
                {
                    // The final JSON round trip puts the content into the plain form passed to the
                    // callback.
                    callback(KGRawResult.CreateFromRawData(result.code, result.description, KGJson.JsonToObject<Dictionary<string, object>>(KGJson.ObjectToJson(content)), result.message));
                });
            });
        }

        /// <summary>
        /// Create Action with 2 params
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="callback"></param>
        /// <param name="responseKey"></param>
        /// <returns></returns>
        public object CreateAction2<T1, T2>(Action<KGRawResult> callback, string responseKey)
        {
            return new Action<T1, T2>((x, y) =>
            {
                try
                {
                    // The first callback argument is cast to NZResult, so T1 must be NZResult or
                    // derive from it. If it fails, only code, description and message are sent
                    // back.
                    var result = (NZResult)(object)x;
                    if (!result.isSuccess)
                    {
                        KGApplication.asyncManager.QueueOnMainThread(() =>
                        {
                            callback(KGRawResult.CreateFromRawData(result.code, result.description, null, result.message));
                        });
                        return;
                    }

                    KGDebug.Verbose(x.ToString());
                    KGDebug.Verbose(y == null ? "null" : y.ToString());

                    var content = new Dictionary<string, object>();
                    // The single extra argument goes under responseKey, or becomes the whole
                    // content when the key is empty.
                    UpdateContent(ref content, responseKey, y);
                    foreach (var d in content)
                    {
                        if (d.Value is NZObject<string, object>)
                        {
                            content[d.Key] = (Dictionary<string, object>)((NZObject<string, object>)d.Value).GetDictionary();
                        }
                    }
                    KGDebug.Verbose(KGJson.ObjectToJson(content));

                    KGApplication.asyncManager.QueueOnMainThread(() =>
                    {
                        callback(KGRawResult.CreateFromRawData(result.code, result.description, KGJson.JsonToObject<Dictionary<string, object>>(KGJson.ObjectToJson(content)), result.message));
                    });
                }
                catch (Exception e)
                {
                    // Failures are only logged; callback is not called in that case.
                    KGDebug.Exception(e);
                }
            });
        }

        /// <summary>
        /// Send request and return raw result synchornously
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public KGRawResult SynchronousRequest<T>(KGRequestContext<T> ctx, KGRawRequest req)
        {
            // Produce is called when AsynchronousRequest delivers its result through the
            // main-thread queue. Acquire waits on the calling thread until then.
            var ft = new KGFuture<KGRawResult>();
            this.AsynchronousRequest<T>(ctx, req, (x) => ft.Produce(x));
            return ft.Acquire();
        }
    }
}
