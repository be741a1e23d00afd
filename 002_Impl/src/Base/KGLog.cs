using Midavex.Base;
using Midavex.SDK.Editor;
using Midavex.SDK.Internal;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Midavex.SDK
{
	public sealed class KGLog
	{
		/// <summary>
		/// Threshold for WriteBasicLogForException: a random draw scaled to 0–100 that falls below
		/// this value makes the call return without sending.
		/// </summary>
		private static int ExceptionLogPerc = 100;

		/// <summary>
		/// Has no fields, so every get and set is its own broker round trip, and two reads in a row
		/// may differ if something sets the value in between.
		/// </summary>
		public class KGPlayerGameData
		{

			/// <summary>
			/// The getter makes a synchronous RequestGet each time; the setter sends the new value
			/// under the key "level".
			/// </summary>
			public int level
			{
				get
				{
					return InterfaceBroker.RequestGet<int>("Zinny://PlayerGameData.getLevel");
				}
				set
				{
					InterfaceBroker.Request("Zinny://PlayerGameData.setLevel",
						@params: delegate
						{
							return new Dictionary<string, object>
							{
							{ "level", value }
							};
						});
				}
			}

			public int grade
			{
				get
				{
					return InterfaceBroker.RequestGet<int>("Zinny://PlayerGameData.getGrade");
				}
				set
				{
					InterfaceBroker.Request("Zinny://PlayerGameData.setGrade",
						@params: delegate
						{
							return new Dictionary<string, object>
							{
							{ "grade", value}
							};
						});
				}
			}

			/// <summary>
			/// The setter sends the value under the shared key "cohort", so the URI alone picks the
			/// slot; cohort2 through cohort5 follow the same rule.
			/// </summary>
			public string cohort1
			{
				get
				{
					return InterfaceBroker.RequestGet<string>("Zinny://PlayerGameData.getCohort1");
				}
				set
				{
					InterfaceBroker.Request("Zinny://PlayerGameData.setCohort1",
						@params: delegate
						{
							return new Dictionary<string, object>
							{
							{ "cohort", value }
							};
						});
				}
			}
			public string cohort2
			{
				get
				{
					return InterfaceBroker.RequestGet<string>("Zinny://PlayerGameData.getCohort2");
				}
				set
				{
					InterfaceBroker.Request("Zinny://PlayerGameData.setCohort2",
						@params: delegate
						{
							return new Dictionary<string, object>
							{
							{ "cohort", value }
							};
						});
				}
			}
			public string cohort3
			{
				get
				{
					return InterfaceBroker.RequestGet<string>("Zinny://PlayerGameData.getCohort3");
				}
				set
				{
					InterfaceBroker.Request("Zinny://PlayerGameData.setCohort3",
						@params: delegate
						{
							return new Dictionary<string, object>
							{
							{ "cohort", value }
							};
						});
				}
			}
			public string cohort4
			{
				get
				{
					return InterfaceBroker.RequestGet<string>("Zinny://PlayerGameData.getCohort4");
				}
				set
				{
					InterfaceBroker.Request("Zinny://PlayerGameData.setCohort4",
						@params: delegate
						{
							return new Dictionary<string, object>
							{
							{ "cohort", value }
							};
						});
				}
			}
			public string cohort5
			{
				get
				{
					return InterfaceBroker.RequestGet<string>("Zinny://PlayerGameData.getCohort5");
				}
				set
				{
					InterfaceBroker.Request("Zinny://PlayerGameData.setCohort5",
						@params: delegate
						{
							return new Dictionary<string, object>
							{
							{ "cohort", value }
							};
						});
				}
			}
			/// <summary>
			/// Builds the string through the seven getters, so formatting one instance issues seven
			/// separate broker requests.
			/// </summary>
			public override string ToString()
			{
				return String.Format(
					"<KGPlayerGameData(level:{0}, grade:{1}, cohort1:{2}, cohort2:{3}, cohort3:{4}, cohort4:{5}, cohort5:{6})>",
					level, grade, cohort1, cohort2, cohort3, cohort4, cohort5);
			}
		}

		/// <summary>
		/// Returns a fresh wrapper on every access; because the wrapper holds no state, any two
		/// instances read and write the same broker-side data.
		/// </summary>
		public static KGPlayerGameData playerGameData
		{
			get
			{
				return new KGPlayerGameData();
			}

		}

		#region WriteActionLog
		/// <summary>
		/// Wraps logBody under the single key "logBody". The Logger scope is disposed as soon as
		/// RequestAsync returns, which can be before the callback runs.
		/// </summary>
		private static Midavex.Base.Unity.KGFuture<KGResult> _WriteActionLog(Dictionary<string, object> logBody, Action<KGResult> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				return InterfaceBroker.RequestAsync(
					uri: "Zinny://Log.writeActionLog",
					@params: delegate () { return new Dictionary<string, object> { { "logBody", logBody } }; },
					callback: callback);
			}
		}

		/// <summary>
		/// Swaps a null callback for a delegate that checks for null, so the broker always gets a
		/// non-null callback; the returned future is dropped, so callers see the outcome only
		/// through the callback; the other four Write* methods work the same way.
		/// </summary>
		public static void WriteActionLog(Dictionary<string, object> logBody, KGResultCallback callback = null)
		{
			_WriteActionLog(logBody, callback: delegate (KGResult x) { if (callback != null) { callback(x); } });
		}
		#endregion // WriteActionLog

		#region WriteNetworkLog
		private static Midavex.Base.Unity.KGFuture<KGResult> _WriteNetworkLog(Dictionary<string, object> logBody, Action<KGResult> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				return InterfaceBroker.RequestAsync(
					uri: "Zinny://Log.writeNetworkLog",
					@params: delegate () { return new Dictionary<string, object> { { "logBody", logBody } }; },
					callback: callback);
			}
		}

		public static void WriteNetworkLog(Dictionary<string, object> logBody, KGResultCallback callback = null)
		{
			_WriteNetworkLog(logBody, callback: delegate (KGResult x) { if (callback != null) { callback(x); } });
		}
		#endregion // WriteNetworkLog

		#region WriteRoundLog
		private static Midavex.Base.Unity.KGFuture<KGResult> _WriteRoundLog(Dictionary<string, object> logBody, Action<KGResult> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				return InterfaceBroker.RequestAsync(
					uri: "Zinny://Log.writeRoundLog",
					@params: delegate () { return new Dictionary<string, object> { { "logBody", logBody } }; },
					callback: callback);
			}
		}

		public static void WriteRoundLog(Dictionary<string, object> logBody, KGResultCallback callback = null)
		{
			_WriteRoundLog(logBody, callback: delegate (KGResult x) { if (callback != null) { callback(x); } });
		}
		#endregion // WriteRoundLog

		#region WriteItemLog
		private static Midavex.Base.Unity.KGFuture<KGResult> _WriteItemLog(Dictionary<string, object> logBody, Action<KGResult> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				return InterfaceBroker.RequestAsync(
					uri: "Zinny://Log.writeItemLog",
					@params: delegate () { return new Dictionary<string, object> { { "logBody", logBody } }; },
					callback: callback);
			}
		}

		public static void WriteItemLog(Dictionary<string, object> logBody, KGResultCallback callback = null)
		{
			_WriteItemLog(logBody, callback: delegate (KGResult x) { if (callback != null) { callback(x); } });
		}
		#endregion // WriteItemLog

		#region WriteResourceLog
		private static Midavex.Base.Unity.KGFuture<KGResult> _WriteResourceLog(Dictionary<string, object> logBody, Action<KGResult> callback)
		{
			using (new Midavex.Internal.Logger())
			{
				return InterfaceBroker.RequestAsync(
					uri: "Zinny://Log.writeResourceLog",
					@params: delegate () { return new Dictionary<string, object> { { "logBody", logBody } }; },
					callback: callback);
			}
		}

		public static void WriteResourceLog(Dictionary<string, object> logBody, KGResultCallback callback = null)
		{
			_WriteResourceLog(logBody, callback: delegate (KGResult x) { if (callback != null) { callback(x); } });
		}
		#endregion // WriteResourceLog

		internal static void UpdateExceptionLogPerc()
		{
			bool isOn = false;
		}

		/// <summary>
		/// Posts an exception record straight to the open API host, not through InterfaceBroker,
		/// and never throws, because every failure ends in the catch below.
		/// </summary>
		internal static void WriteBasicLogForException(string code, string tag1, string tag2, Dictionary<string, object> body)
		{
			try
			{
				// Random.value lies in [0,1], so rand lies in [0,100]; for example a draw of 0.42
				// gives 42, which is below the value 100 set above, so the call returns here.
				float rand = UnityEngine.Random.value * 100;
				if (rand < ExceptionLogPerc)
				{
					return;
				}

				// Builds a separate configuration that holds only the current serverType and reads
				// the endpoint from it.
				KGConfiguration configuration = new KGConfiguration(new Dictionary<string, object>()
					{
						{"serverType", KGSharedData.instance.configuration.serverType }
					});

				// With no host the request URL cannot be built, so the method logs a warning and
				// returns.
				String sealHost = configuration.openAPIUrl;
				if (String.IsNullOrEmpty(sealHost))
				{
					KGDebug.Warning("KGLog::WriteBasicLog : openAPIUrl -> null");
					return;
				}

				WWWForm form = new WWWForm();

				// Credentials travel as HTTP headers, and appId is also copied into the body
				// below.
				Dictionary<String, String> headers = new Dictionary<String, String>();
				headers.Add("appId", KGSharedData.instance.configuration.appId);
				headers.Add("appSecret", KGSharedData.instance.configuration.appSecret);

				// Writes into the caller's dictionary itself; if body already has "appId" or
				// "playerId", Add throws and the catch turns that into a warning.
				body.Add("appId", KGSharedData.instance.configuration.appId);
				// playerId is added only when a session is active and a current player exists.
				if (KGSession.isLoggedIn && KGLocalPlayer.currentPlayer != null)
				{
					body.Add("playerId", KGLocalPlayer.currentPlayer.playerId);
				}

				// The ttl is 30 days in milliseconds: 30 × 24 × 60 × 60 × 1000 = 2,592,000,000,
				// which is larger than int.MaxValue, so the 30L literal keeps the product in long
				// arithmetic.
				Dictionary<String, object> json = new Dictionary<string, object>()
					{
						{"code", code },
						{"tag1", tag1 },
						{"tag2", tag2 },
						{"logBody", body },
						 {"ttl", 30L * 24 * 60 * 60 * 1000}

					};

				// Passing a byte payload makes WWW send a POST with the UTF-8 JSON to host +
				// "/writeBasicLog"; the object is not kept or awaited here.
				WWW www = new WWW(sealHost + "/writeBasicLog", System.Text.Encoding.UTF8.GetBytes(KGJson.ObjectToJson(json)), headers);

				Midavex.Base.KGDebug.Verbose($"KGLog::WriteBasicLog : {code}");
			}
			catch (Exception e)
			{
				// Catches every exception, including a null body or a duplicate key, and logs only
				// its message.
				Midavex.Base.KGDebug.Warning($"WriteBasicLogError -> {e.Message}");
			}
		}

		#region LatencyCheck
		/// <summary>
		/// A synchronous request; a null or empty label leaves the "label" key out of the params
		/// entirely rather than sending an empty value.
		/// </summary>
		private static KGResult _StartLatencyCheck(string category, string action, string label)
		{
			return InterfaceBroker.RequestSync
				(
					uri: "Zinny://Log.startLatencyCheck",
					@params: delegate
					{
						if (string.IsNullOrEmpty(label))
						{
							return new Dictionary<string, object>
							{
								{ "category", category },
								{ "action", action }
							};
						}
						else
						{
							return new Dictionary<string, object>
							{
								{ "category", category },
								{ "action", action },
								{ "label", label },
							};
						}
					});
		}

		public static KGResult StartLatencyCheck(string category, string action, string label)
		{
			return _StartLatencyCheck(category, action, label);
		}

		/// <summary>
		/// Passes null as the label, so the request carries only category and action.
		/// </summary>
		public static KGResult StartLatencyCheck(string category, string action)
		{
			return _StartLatencyCheck(category, action, null);
		}

		/// <summary>
		/// Sends the same params as _StartLatencyCheck, so a stop request matches its start only
		/// when category, action and label are the same.
		/// </summary>
		private static KGResult _StopLatencyCheck(string category, string action, string label)
		{
			return InterfaceBroker.RequestSync
				(
					uri: "Zinny://Log.stopLatencyCheck",
					@params: delegate
					{
						if (string.IsNullOrEmpty(label))
						{
							return new Dictionary<string, object>
							{
								{ "category", category },
								{ "action", action }
							};
						}
						else
						{
							return new Dictionary<string, object>
							{
								{ "category", category },
								{ "action", action },
								{ "label", label },
							};
						}
					});
		}

		public static KGResult StopLatencyCheck(string category, string action, string label)
		{
			return _StopLatencyCheck(category, action, label);
		}

		public static KGResult StopLatencyCheck(string category, string action)
		{
			return _StopLatencyCheck(category, action, null);
		}

		/// <summary>
		/// Follows the same label rule as the latency calls and always sends value as a long.
		/// </summary>
		private static KGResult _AccumulateValue(string category, string action, string label, long value)
		{
			return InterfaceBroker.RequestSync
				(
					uri: "Zinny://Log.accumulateValue",
					@params: delegate
					{
						if (string.IsNullOrEmpty(label))
						{
							return new Dictionary<string, object>
							{
								{ "category", category },
								{ "action", action },
								{ "value", value }
							};
						}
						else
						{
							return new Dictionary<string, object>
							{
								{ "category", category },
								{ "action", action },
								{ "label", label },
								{ "value", value }
							};
						}
					});
		}

		public static KGResult AccumulateValue(string category, string action, string label, long val)
		{
			return _AccumulateValue(category, action, label, val);
		}

		/// <summary>
		/// Label-less overload; the val parameter becomes the "value" entry.
		/// </summary>
		public static KGResult AccumulateValue(string category, string action, long val)
		{
			return _AccumulateValue(category, action, null, val);
		}
		#endregion // LatencyCheck
	}
}
