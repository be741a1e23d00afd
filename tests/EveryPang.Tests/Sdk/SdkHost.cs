using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using EveryPang.ObnenixPlatform;
using Midavex.Impl;
using Midavex.SDK;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.Sdk
{
    /// <summary>The SDK tests share the engine and the SDK's static state: they run one at a time, apart from other collections.</summary>
    [CollectionDefinition(SdkHost.Collection, DisableParallelization = true)]
    public class SdkCollection
    {
    }

    /// <summary>Starts the application afresh on a device and drives frames until the SDK's queued answers arrive.</summary>
    internal static class SdkHost
    {
        public const string Collection = "Sdk";
        private const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// A new start of the app on the given device (the process's SDK statics as they are at launch); the sign-in
        /// world is kept, so the device remembers its accounts, unless newWorld.
        /// </summary>
        public static void StartApp(string device = "device-1", bool newWorld = false)
        {
            EngineHost.Reset();
            EngineHost.DataPath = DataPath();
            if (newWorld)
                NZDevice.ResetWorld();
            NZDevice.key = device;

            Assembly sdk = typeof(KGApplication).Assembly;
            typeof(KGApplication).GetProperty("initialized", Static).SetValue(null, false);
            typeof(KGApplication).GetField("instance", Static).SetValue(null, null);
            typeof(KGApplication).GetField("asyncManager", Static).SetValue(null, null);
            Type broker = sdk.GetType("Midavex.SDK.Internal.InterfaceBroker");
            broker.GetField("impl", Static).SetValue(null, null);
            broker.GetField("notifyReceiver", Static).SetValue(null, null);
            ((IList)typeof(KGSession).GetField("listeners", Static).GetValue(null)).Clear();
            typeof(KGSession).GetField("registered", Static).SetValue(null, false);
            typeof(KGSession).GetProperty("unityAccount", Static).SetValue(null, null);
            typeof(MokChatManager).GetProperty("guildChatListeners", Static).SetValue(null, null);
            typeof(MokChatManager).GetProperty("worldChatListeners", Static).SetValue(null, null);
        }

        /// <summary>
        /// A new launch of the game on the device: the SDK's statics as at launch (StartApp), the Facebook SDK with
        /// nobody logged in and no stand-in answers left from another test, a new PlatformManager (a plain singleton
        /// made once per process), then the Player's boot.
        /// </summary>
        public static void LaunchGame(string device, bool newWorld)
        {
            StartApp(device, newWorld);
            Facebook.Unity.FB.LogOut();
            Facebook.Unity.FB.StandInUserId = null;
            Facebook.Unity.FB.StandInRequestTo = null;
            Facebook.Unity.FB.StandInGraph.Clear();
            var fresh = (PlatformManager)Activator.CreateInstance(typeof(PlatformManager), true);
            typeof(PlatformManager).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fresh, null);
            typeof(Singleton<PlatformManager>).GetProperty("Instance").SetValue(null, fresh);
            EveryPang.Player.Program.Boot();
        }

        /// <summary>Runs frames (a millisecond apart, so worker threads get their turn) until done or the time is up.</summary>
        public static bool Pump(Func<bool> done, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                EngineHost.Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        public static T Wait<T>(ref T slot) where T : class
        {
            var watch = Stopwatch.StartNew();
            while (slot == null && watch.ElapsedMilliseconds < 10000)
            {
                EngineHost.Frame();
                Thread.Sleep(1);
            }
            Assert.NotNull(slot);
            return slot;
        }

        /// <summary>KGSession.Start as PlatformManager.StartPlatform makes it; answers isAuthorized.</summary>
        public static bool Start()
        {
            KGResult result = null;
            bool authorized = false;
            KGSession.Start((r, isAuthorized) => { result = r; authorized = isAuthorized; });
            Assert.True(Wait(ref result).isSuccess, result.ToString());
            return authorized;
        }

        public static KGResult Login(KGIdpCode idpCode)
        {
            KGResult result = null;
            KGSessionForCustomUI.Login(idpCode, r => result = r);
            return Wait(ref result);
        }

        /// <summary>A fresh app on the device, started and logged in with the IdP.</summary>
        public static KGLocalPlayer LogIn(string device, KGIdpCode idpCode, bool newWorld = false)
        {
            StartApp(device, newWorld);
            if (!Start())
                Assert.True(Login(idpCode).isSuccess);
            return KGLocalPlayer.currentPlayer;
        }

        public static KGResult Call(Action<KGResultCallback> call)
        {
            KGResult result = null;
            call(r => result = r);
            return Wait(ref result);
        }

        /// <summary>The repository's 001_Assets/src/Assets, found as the Player finds it.</summary>
        public static string DataPath() => EveryPang.Player.Program.FindDataPath();
    }
}
