/*
 * Top-level tester screen. Start collects the labels of the ObnenixTestBase testers, and OnGUI
 * lays out two columns. The left column holds platform start, Google and account actions, a
 * category grid and the selected tester's panel. The right column shows PlatformManager's last
 * result, cached tokens and IDs, device info, and the last game-server request. WWWManager
 * callbacks registered in Start feed lastWWW, which the right column renders as a URL with its
 * form body and cached reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Midavex.SDK;
using Midavex.SDK.Facebook;

using Midavex.Base;
using LitJson;
using EveryPang.OutGame;
using EveryPang.ObnenixPlatform;

using UnityEngine.SocialPlatforms;
using KGResultCode = Midavex.SDK.KGResultCode;

public class ObnenixTester : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake; RegistWWWCallback binds its handlers through it, which works because
	/// Unity runs Awake before Start.
	/// </summary>
	public static ObnenixTester Instance {
		get;
		private set;
	}
	public string teststr;
	
	// 로그인 상태 확인
	public bool IsLogin {
		get;
		set;
	}

	/// <summary>
	/// Most recent request packet handed to WWWStart; null until the first request begins.
	/// </summary>
	WWWPacketDeco lastWWW;

	/// <summary>
	/// Runs from the component's context menu in the editor and logs the ToString of empty
	/// collection instances, which for these types prints their type names.
	/// </summary>
	[ContextMenu("Editor Test Type")]
	void EditorTest(){
		// Dictionary<string, object> 캐스팅 테스트
		Dictionary<string, object> dicObject = new Dictionary<string, object>();
		Debug.Log (dicObject.ToString ());

		// Dictionary<string, Dictionary<string, object> > 캐스팅 테스트
		Dictionary<string, Dictionary<string, object> > dicDic = new Dictionary<string, Dictionary<string, object> > ();
		Debug.Log (dicDic.ToString ());

		// List<Dictionary<string, object> > 캐스팅 테스트
		List<Dictionary<string, object> > dicLit = new List<Dictionary<string, object> >();
		Debug.Log (dicLit.ToString ());

		// Dictionary<string, object >[] 캐스팅 테스트
		Dictionary<string, object>[] dicWeNeed = new Dictionary<string, object>[1];
		Debug.Log (dicWeNeed.ToString());
	}

	// Use this for initialization
	void Awake () {
		isStart = false;
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// Labels are taken in kakaotest order, so grid index i always maps to kakaotest[i].
		category = new string[kakaotest.Length];
		for( int i = 0; i < kakaotest.Length; ++i ) {
			category[i] = kakaotest[i].Name;
		}
		RegistWWWCallback();
	}

	string gameserver = "http://game-server.example/123/";
	bool isStart;
	string[] category; 
	/// <summary>
	/// -1 means no category is selected, so no tester panel is drawn until the user picks one.
	/// </summary>
	int categoryIndex = -1;
	ObnenixTestBase[] kakaotest = new ObnenixTestBase[] {
		new ObnenixLogin(),
		new ObnenixFriend(),
		new ObnenixInvite(),
	};

	void OnGUI(){
		// Skips drawing until Start has built the labels.
		if( category == null || category.Length <= 0 )
			return;
		
		GUILayout.Space(50);
		GUILayout.BeginHorizontal();
		{
			GUILayout.BeginVertical( GUILayout.Width( Screen.width * 0.5f ) );
			{
				if( !isStart )
				{
					GUILayout.Label("Server IP : " + gameserver);
					if( GUILayout.Button ("Obnenix SDK Start", GUILayout.Height(Screen.height*0.2f))){
						// Once the platform has started, the callback points WWWUtil at gameserver
						// without inspecting the result.
						PlatformManager.Instance.StartPlatform(result =>{
							WWWUtil.ChangeServerIP (gameserver);
						});
					}
				}

				GUILayout.Space(40);

				if( PlatformManager.Instance.IsIDPLogin) {

					if( PlatformManager.IsGoogleLogin ) {
						if( GUILayout.Button ("Google Logout", GUILayout.Height(Screen.height*0.1f))){
						}
						if( GUILayout.Button ("Google Show Achi", GUILayout.Height(Screen.height*0.1f))){
							KGGoogleGamesAchievements.ShowAchievementView();
						}
						if( GUILayout.Button ("Google Load Ach", GUILayout.Height(Screen.height*0.1f))){
							// Each achievement is serialized to JSON on its own line, and all of
							// them are logged in one message.
							Social.LoadAchievements( datas =>{
								string str = string.Empty;
								for( int i = 0; i < datas.Length; ++i){
									str+=JsonMapper.ToJson(datas[i]) + "\n";					
								}
								Debug.Log ("Achievements : " + str);
							});
						}
						if( GUILayout.Button ("Google Load AchDesc", GUILayout.Height(Screen.height*0.1f))){
							Social.LoadAchievementDescriptions( datas =>{
								string str = string.Empty;
								for( int i = 0; i < datas.Length; ++i){
									str+=JsonMapper.ToJson(datas[i]) + "\n";					
								}
								Debug.Log ("Achievements : " + str);
							});
						}

					}
					else {
						if( GUILayout.Button("Google Login", GUILayout.Height(Screen.height*0.1f))){
						}
					}


					if( GUILayout.Button ("Logout", GUILayout.Height(Screen.height*0.1f))){
						PlatformManager.Instance.Logout(null);
					}
					if( GUILayout.Button ("UnRegister", GUILayout.Height(Screen.height*0.1f))){
						PlatformManager.Instance.UnRegister(null);
					}
				}

				GUILayout.Label("Category");
				categoeyScroll = GUILayout.BeginScrollView(categoeyScroll);
				{
					// xCount equals the number of categories, so all labels sit in a single row.
					categoryIndex = GUILayout.SelectionGrid(categoryIndex, category, category.Length, GUILayout.Height(Screen.height*0.1f)); 
				}
				GUILayout.EndScrollView();

				if( categoryIndex > -1 ) {
					kakaotest[categoryIndex].OnDrawGUI();
				}
				// Prints ObnenixTestBase.lastResult, written by tester callbacks, which is
				// separate from PlatformManager.LastResult shown in the right column.
				ObnenixTestBase.OnDrawLastResult();
			}
			GUILayout.EndVertical();

			GUILayout.FlexibleSpace();

			GUILayout.BeginVertical();
			{
				GUILayout.Label("Obnenix Last Result");
				if(PlatformManager.LastResult !=null) {
					string resultStr = string.Format ("Code : {0}\nDescription : {1}\nMessage : {2}\nIsSucess : {3}",
					                                  PlatformManager.LastResult.code, PlatformManager.LastResult.description,
					                                  PlatformManager.LastResult.message, PlatformManager.LastResult.isSuccess);
					GUILayout.TextField(resultStr);
				}

				if( PlatformManager.Instance.IsIDPLogin) {
					GUILayout.TextField("AccessToken : " + PlatformManager.Instance.cachedAcceccToken);
					GUILayout.TextField("Player ID : " + PlatformManager.Instance.cachedLocalPlayer.playerId);
					GUILayout.TextField("idpCode : " + PlatformManager.Instance.cachedLocalPlayer.idpProfile.idpCode);
					GUILayout.TextField("idpUserId : " + PlatformManager.Instance.cachedLocalPlayer.idpProfile.idpUserId);
					GUILayout.TextField("idpAccessToken : " + PlatformManager.Instance.cachedLocalPlayer.idpProfile.idpAccessToken);
				}
				if( PlatformManager.Instance.LoginType == PlatformManager.eLoginType.Obnenix ) {
					GUILayout.TextField("DeviceId : " + DeviceInfoManager.Instance.cachedDeviceId);
					GUILayout.TextField("LanguageCode : " + DeviceInfoManager.Instance.cachedLanguageCode);
					GUILayout.TextField("OSName : " + DeviceInfoManager.Instance.cachedOSName);
				}

				if( lastWWW!= null ) {
					// Approximates the last request as a GET URL: the page URL from WWWUtil, then
					// '?', then the form body bytes decoded as UTF-8.
					GUILayout.TextField(WWWUtil.MakeServerUrl(lastWWW._packetData.PageName) + "?" + System.Text.Encoding.UTF8.GetString(lastWWW._packetData.MakeWWWForm().data));
					// The server reply appears only once cachedResult holds a non-empty string.
					if( !string.IsNullOrEmpty(lastWWW._packetData.cachedResult) ) {
						GUILayout.TextField(lastWWW._packetData.cachedResult);
					}
				}
				if( GUILayout.Button ("Push Toke ", GUILayout.Height(Screen.height*0.1f))){
					Debug.Log(NativeWrapper.Instance.GetNotificationToken());
				}
			}
			GUILayout.EndVertical();

		}
		GUILayout.EndHorizontal();



	}
	void WWWError( string error ){
	}
	void WWWFailed(){
	}
	void WWWWait( EveryPang.OutGame.CorutineWait wait ){
	}
	/// <summary>
	/// Only the start handler does anything; it records the packet so OnGUI can display it.
	/// </summary>
	void WWWStart( WWWPacketDeco data ){
		lastWWW = data;
	}
	void WWWEnd(){
	}

	void RegistWWWCallback() {
		WWWManager.Instance.AddCallbackError(Instance.WWWError);
		WWWManager.Instance.AddCallbackFailed(Instance.WWWFailed);
		WWWManager.Instance.SetCallbackWait(Instance.WWWWait);
		WWWManager.Instance.SetCallbackStart(Instance.WWWStart);
		WWWManager.Instance.SetCallbackEnd(Instance.WWWEnd);
	}

	/// <summary>
	/// Scroll position of the category grid, kept between OnGUI passes.
	/// </summary>
	Vector2 categoeyScroll;

	/// <summary>
	/// Context-menu helper that logs two KGResultCode values.
	/// </summary>
	[ContextMenu("KGResultCode")]
	void EditorKGResulrCode(){
		Debug.Log("NotExistData : " + KGResultCode.NotExistData);
		Debug.Log("AlreadyUsedIDPAccount : " + KGResultCode.AlreadyUsedIDPAccount);
	}
}
