using System;
using System.Linq;

namespace Midavex.Internal.Services
{
	class Crashlytics
	{
		public static bool hasCrashlytics { get; private set; }
		private static Type crashlytics { get; set; }
		public static string playerId
		{
			set { SetKeyValue("midavex.sdk.playerId", value); }
		}

		public static bool isTestPlayer
		{
			set { SetKeyValue("midavex.sdk.testplayer", value.ToString()); }
		}

		public static void Initialize()
		{
			crashlytics = null;
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				try
				{
					crashlytics = assembly.GetTypes().Where(x => x.Namespace == "Fabric.Crashlytics").Where(x => x.Name.Contains("Crashlytics")).FirstOrDefault(); 
					if (crashlytics != null)
						break;
				}
				catch
				{
				}
			}
			hasCrashlytics = crashlytics != null;
			Console.WriteLine("[HasCrashlytics] " + hasCrashlytics);
		}

		public static void Log(string message)
		{
			if (!hasCrashlytics)
				return;
			try
			{
				crashlytics.InvokeMember("Log",
					System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public |
					System.Reflection.BindingFlags.Static,
					null, null, new object[] {message});
			}
			catch (Exception)
			{
			}
		}

		public static void SetKeyValue(string key, string value)
		{
			if (!hasCrashlytics)
				return;
			try
			{
				crashlytics.InvokeMember("SetKeyValue",
					System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public |
					System.Reflection.BindingFlags.Static,
					null, null, new object[] {key, value});
			}
			catch (Exception)
			{
			}
		}

	}
}
