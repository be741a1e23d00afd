/*
 * Debug screen for Facebook features through the SDK. Start asks KGSession whether a session
 * already exists. OnGUI then draws either a Facebook login button or buttons that query invitable
 * friends from the Graph API, load game friends and log out. The single islogin flag, written by
 * the start, login and logout callbacks, picks which set of buttons the next GUI pass shows, and
 * request results only go to the Unity log.
 */
using UnityEngine;
using Midavex.SDK;
using Midavex.SDK.Facebook;
using Midavex.Base;
using LitJson;
using System.Collections.Generic;

public class ObnenixFBTest : MonoBehaviour {
	/// <summary>
	/// Written asynchronously by SDK callbacks; OnGUI reads it to choose between the login view and
	/// the logged-in view.
	/// </summary>
	private bool islogin = false;

	/// <summary>
	/// Button height as a tenth of the screen height, taken once when the component is constructed,
	/// so it does not follow later resolution changes; a 1920-pixel-tall screen gives 192.
	/// </summary>
	private float height1 = Screen.height * 0.1f;
	private float height2 = Screen.height * 0.2f;

	void Start() {
		// The start callback reports whether a session already exists, so a returning user lands
		// straight in the logged-in view without pressing Login.
		KGSession.Start(delegate(KGResult result, bool login) {
			islogin = login;
		});
	}

	void OnGUI() {
		if (islogin == false) {

			if (GUILayout.Button("Login FB", GUILayout.Height(height1))) {
				// islogin follows isSuccess, so a failed or cancelled login keeps the Login button
				// on screen.
				KGSessionForCustomUI.Login(KGIdpCode.FACEBOOK, delegate(KGResult result) {
					islogin = result.isSuccess;
				});
			}

		} else {
			if (GUILayout.Button("Load Invite FriendList exclude json", GUILayout.Height(height1))) {
				Dictionary<string, string> parameterDic = new Dictionary<string, string>();
				// json value가 있는 경우
				parameterDic.Add("excluded_ids", JsonMapper.ToJson(new string[] {"100000000000001"}));
				// Fields, the 64x64 picture size and the page size of 20 ride in the path's query
				// string, while excluded_ids goes separately in the parameter dictionary.
				string graphPath = "/me/invitable_friends?fields=id,name,picture.width(64).height(64)&limit=20";
				Debug.Log("Facebook graphPath : " + graphPath);
				KGFacebookHTTPMethod httpMethod = KGFacebookHTTPMethod.KGFacebookHTTPMethodGET;
				KGFacebook.ExecuteGraphRequest(graphPath, parameterDic, httpMethod, delegate(KGResult result, object resultData) {
					// Failed requests are dropped silently; only successes reach the log.
					if (result.isSuccess) {
						Debug.Log("resultData : " + JsonMapper.ToJson(resultData));
						// This direct cast throws if the SDK hands back anything other than a
						// string-keyed dictionary.
						Dictionary<string, object> resultDic = (Dictionary<string, object>)resultData;
						object data;
						if (resultDic.TryGetValue ("data", out data)) {
							// The as-cast yields null when data is not exactly an array of
							// dictionaries, for example a list, and then no count is logged.
							Dictionary<string, object>[] friendArray = data as Dictionary<string, object>[];
							if (friendArray != null) {
								Debug.Log("Invite Friend Count : " + friendArray.Length);
							}
						}
					}
				});
			}

			// Same request as the one above, differing only in the single ID placed in
			// excluded_ids.
			if (GUILayout.Button("Load Invite FriendList exclude json", GUILayout.Height(height1))) {
				Dictionary<string, string> parameterDic = new Dictionary<string, string>();
				// json value가 있는 경우
				parameterDic.Add("excluded_ids", JsonMapper.ToJson(new string[] {"INVITABLE_FRIEND_TOKEN_PLACEHOLDER"}));
				string graphPath = "/me/invitable_friends?fields=id,name,picture.width(64).height(64)&limit=20";
				Debug.Log("Facebook graphPath : " + graphPath);
				KGFacebookHTTPMethod httpMethod = KGFacebookHTTPMethod.KGFacebookHTTPMethodGET;
				KGFacebook.ExecuteGraphRequest(graphPath, parameterDic, httpMethod, delegate(KGResult result, object resultData) {
					if (result.isSuccess) {
						Debug.Log("resultData : " + JsonMapper.ToJson(resultData));
						Dictionary<string, object> resultDic = (Dictionary<string, object>)resultData;
						object data;
						if (resultDic.TryGetValue ("data", out data)) {
							Dictionary<string, object>[] friendArray = data as Dictionary<string, object>[];
							if (friendArray != null) {
								Debug.Log("Invite Friend Count : " + friendArray.Length);
							}
						}
					}
				});
			}
			if (GUILayout.Button("Load Invite FriendList exclude json", GUILayout.Height(height1))) {
				Dictionary<string, string> parameterDic = new Dictionary<string, string>();
				// json value가 있는 경우
				parameterDic.Add("excluded_ids", JsonMapper.ToJson(new string[] {"1000000000000002"}));
				string graphPath = "/me/invitable_friends?fields=id,name,picture.width(64).height(64)&limit=20";
				Debug.Log("Facebook graphPath : " + graphPath);
				KGFacebookHTTPMethod httpMethod = KGFacebookHTTPMethod.KGFacebookHTTPMethodGET;
				KGFacebook.ExecuteGraphRequest(graphPath, parameterDic, httpMethod, delegate(KGResult result, object resultData) {
					if (result.isSuccess) {
						Debug.Log("resultData : " + JsonMapper.ToJson(resultData));
						Dictionary<string, object> resultDic = (Dictionary<string, object>)resultData;
						object data;
						if (resultDic.TryGetValue ("data", out data)) {
							Dictionary<string, object>[] friendArray = data as Dictionary<string, object>[];
							if (friendArray != null) {
								Debug.Log("Invite Friend Count : " + friendArray.Length);
							}
						}
					}
				});
			}

			if (GUILayout.Button("Load Invite FriendList", GUILayout.Height(height1))) {
				string graphPath = "/me/invitable_friends?fields=id,name,picture.width(64).height(64)&limit=20";
				Debug.Log("Facebook graphPath : " + graphPath);
				KGFacebookHTTPMethod httpMethod = KGFacebookHTTPMethod.KGFacebookHTTPMethodGET;
				// Passing null instead of a dictionary sends only the query string in the path, so
				// no IDs are excluded.
				KGFacebook.ExecuteGraphRequest(graphPath, null, httpMethod, delegate(KGResult result, object resultData) {
					if (result.isSuccess) {
						Debug.Log("resultData : " + JsonMapper.ToJson(resultData));
						Dictionary<string, object> resultDic = (Dictionary<string, object>)resultData;
						object data;
						if (resultDic.TryGetValue ("data", out data)) {
							Dictionary<string, object>[] friendArray = data as Dictionary<string, object>[];
							if (friendArray != null) {
								Debug.Log("Invite Friend Count : " + friendArray.Length);
							}
						}
					}
				});
			}

			if (GUILayout.Button("Load Game FriendList", GUILayout.Height(height1))) {
				// The count is logged without checking result.isSuccess, so this relies on players
				// being a non-null list.
				KGPlayer.LoadFriendPlayers(delegate(KGResult result, List<KGPlayer> players) {
					Debug.Log("Game Friend Count : " + players.Count);
				});
			}
		
			if (GUILayout.Button("Logout", GUILayout.Height (height1))) {
				KGSessionForCustomUI.Logout(delegate(KGResult result) {
					// Inverting isSuccess means only a successful logout returns to the Login
					// button; a failed one keeps the logged-in view.
					islogin = !result.isSuccess;
				});
			}
		}
	}

}
