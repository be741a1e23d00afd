/*
 * Login category of the tester screen. When an IDP login exists, it offers a game-server login
 * that copies the reply into serverInfo, plus connect actions for non-guest accounts. Otherwise it
 * offers one login button per login type. Results come back through PlatformManager state or
 * DefaultCallback rather than return values.
 */
using Midavex.SDK;
using EveryPang.OutGame;
using EveryPang.ObnenixPlatform;

using UnityEngine;
using UnityEngine.UI;
using System;
using Midavex.SDK.Facebook;

public class ObnenixLogin : ObnenixTestBase {

	/// <summary>
	/// Name becomes this tester's label in the category grid.
	/// </summary>
	public ObnenixLogin() {
		Name = "Login";
	}

	public override void OnDrawGUI ()
	{
		base.OnDrawGUI ();

		if( Singleton<PlatformManager>.Instance.IsIDPLogin ) {
			if( DrawButton("Server Login")) {
				DelegateSet<cs_obnenix_login_c> cbSet = DelegateSet<cs_obnenix_login_c>.None;
				// uid is cleared before sending, so it stays 0 unless the completion delegate
				// receives server data.
				serverInfo.Instance.uid = 0;
				// On completion the server's uid, key, name, character index and current stage are
				// copied into the shared serverInfo, and IsLogin is set.
				cbSet.AddCompleteDataDel(data => {
					serverInfo.Instance.uid = data.uid;
					serverInfo.Instance.ukey = data.ukey;
					serverInfo.Instance.NickName = data.fb_name;
					serverInfo.Instance.SelectCharIDX = data.char_idx;
					serverInfo.Instance.LastPlayStageId = data.stage_cur;
					serverInfo.Instance.IsLogin = true;
				});
				// Identity fields come from PlatformManager's cached player and token, and device
				// fields come from DeviceInfoManager. The UTC offset is sent as whole hours only,
				// e.g. +9:00 gives 9 and +5:30 gives 5.
				WWWRequest.Requestkakao_login(cbSet,
				                              1,
				                              Singleton<PlatformManager>.Instance.cachedLocalPlayer.playerId, 
				                              Singleton<PlatformManager>.Instance.cachedLocalPlayer.idpProfile.idpUserId,
				                              Singleton<PlatformManager>.Instance.cachedAcceccToken,
				                              Singleton<PlatformManager>.Instance.cachedLocalPlayer.idpProfile.idpCode,
				                              "123",
				                              0,
				                              Singleton<DeviceInfoManager>.Instance.cachedCountryCode,
				                              Singleton<DeviceInfoManager>.Instance.cachedLanguageCode,
				                              "Not Support",
				                              "Not Yet Pic Url",
				                              string.Empty,
				                              System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours,
				                              Singleton<DeviceInfoManager>.Instance.cachedOSName,
				                              Singleton<DeviceInfoManager>.Instance.cachedDeviceModel,
				                              Singleton<DeviceInfoManager>.Instance.cachedDeviceId,
				         					  serverInfo.Instance
				                              );
			}
			if( Singleton<PlatformManager>.Instance.AccountType != PlatformManager.eAccountType.Guest) {
				GUILayout.Label ("Connect");
				if( DrawButton("Obnenix UI Connect")) {
					// DefaultCallback stores the result in the shared lastResult that the tester
					// prints under the panel.
					KGSession.Connect(DefaultCallback);
				}
				if( DrawButton("Custom Obnenix Connect")) {
					Singleton<PlatformManager>.Instance.Connect(PlatformManager.eLoginType.Obnenix, null);
				}
				if( DrawButton("Custom Facebook Connect")) {
					Singleton<PlatformManager>.Instance.Connect(PlatformManager.eLoginType.Facebook, null);
				}
			}
		}
		else {
			// Each login passes a null callback, so the outcome only shows through
			// PlatformManager's state on later GUI passes.
			if( DrawButton("Login Obnenix")) {
				Singleton<PlatformManager>.Instance.Login(PlatformManager.eLoginType.Obnenix, null);
			}
			if( DrawButton("Login Facebook")) {
				Singleton<PlatformManager>.Instance.Login(PlatformManager.eLoginType.Facebook, null);
			}
			if( DrawButton("Login Google")) {
				Singleton<PlatformManager>.Instance.Login(PlatformManager.eLoginType.Google, null);
			}
			if( DrawButton("Login Guest")) {
				Singleton<PlatformManager>.Instance.Login(PlatformManager.eLoginType.Guest, null);
			}
		}
	}
}
