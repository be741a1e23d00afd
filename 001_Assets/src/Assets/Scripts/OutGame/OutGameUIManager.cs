using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EveryPang.ObnenixPlatform;
using MyData;
using MyData.Data;
using MyData.EP;
using EveryPang.Game;
using UnityEngine.SceneManagement;

namespace EveryPang.OutGame
{
    public class OutGameUIManager : MonoBehaviour
    {
        public static OutGameUIManager Instance { get; protected set; }

        [SerializeField]
        private Transform outGameMainUIRoot_ = null;
        [SerializeField]
        private Transform outGameSubUIRoot_ = null;
        [SerializeField]
        private Transform outGamePopUiRoot_ = null;
        [SerializeField]
        private Transform outGameTutorialUiRoot_ = null;
        public Transform OutGameTutorialUiRoot_
        {
            get { return outGameTutorialUiRoot_; }
        }

        [SerializeField]
        private uFadeInOutTexture blindTexture_ = null;
        public uFadeInOutTexture BlindTexture_
        {
            get { return blindTexture_; }
        }

        [SerializeField]
        private uFadeInOutTexture outgameLoadingTexture_ = null;
        public uFadeInOutTexture OutgameLoadingTexture_
        {
            get { return outgameLoadingTexture_; }
        }
    
        [SerializeField]
        private uIndicator indicator = null;

        [SerializeField]
        private GameObject inputBlocker_ = null;
        [SerializeField]
        private GameObject inputBlockerLoadingImg_ = null;
        [SerializeField]
        private UIAtlas outgameUIAtlas_ = null;

        [SerializeField]
        private GameObject tutorialInputBlocker_ = null;
        public GameObject TutorialInputBlocker_
        {
            get { return tutorialInputBlocker_; }
        }
        public bool IsTutorialInputBlockerEnabled()
        {
            return tutorialInputBlocker_.activeSelf;
        }
        public bool IsInputBlockerEnabled()
        {
            return inputBlocker_.activeSelf;
        }

        private int inputBlockerRefCount_ = 0;
        public void SetInputBlocker(bool _enable, bool _showLoadingImg = false,string _caller="")
        {
            if (inputBlocker_ == null) { return; }

            if(_enable)
            {
                this.inputBlockerRefCount_++;
                Debug.LogFormat(" <color=blue>◆</color> InputBlocker - {1}, time : {3}, ref count : {2}          Caller : {0}",
                    _caller, _enable,this.inputBlockerRefCount_,Time.realtimeSinceStartup);
            }
            else
            {
                this.inputBlockerRefCount_--;
                if(this.inputBlockerRefCount_<0)
                {
                    this.inputBlockerRefCount_ = 0;
                }
                Debug.LogFormat(" <color=red>◆</color> InputBlocker - {1}, time : {3}, ref count : {2}          Caller : {0}",
                    _caller, _enable, this.inputBlockerRefCount_, Time.realtimeSinceStartup);

                if(this.inputBlockerRefCount_>0)
                {
                    return;
                }
            }

            inputBlocker_.SetActive(_enable);
            inputBlockerLoadingImg_.SetActive(_showLoadingImg);
        }
        public void ClearInputBlocker(string _caller="")
        {
            Debug.LogFormat(" <color=red>◆◆</color> ClearInputBlocker - {0}, time : {2},    Caller : {1}", _caller, this.inputBlockerRefCount_,Time.realtimeSinceStartup);

            this.inputBlockerRefCount_ = 0;
            inputBlocker_.SetActive(false);
            inputBlockerLoadingImg_.SetActive(false);
        }
        public void TurnOffInputBlocker_NoRefCount(string _caller = "")
        {
            inputBlocker_.gameObject.SetActive(false);
            Debug.LogFormat(" <color=red>◆</color> OffInputBlocker - Caller : {0}", _caller);
        }
        public void TurnOnInputBlocker_NoRefCount(string _caller = "")
        {
            inputBlocker_.gameObject.SetActive(true);
            Debug.LogFormat(" <color=blue>◆</color> OnInputBlocker - Caller : {0}", _caller);
        }

        public void ShowIndicator(bool show, System.Action escape = null, string descid = "")
        {
            if (indicator == null) { return; }

            indicator.ShowIndicator(show, true);
            indicator.SetEscapeCallback(escape);
            indicator.SetLabel(descid);
        }

        const string uiPrefabDirectoryFullPath_ = "PJS/Prefabs/OutgameUI/";

        private Dictionary<int, uOutGameUIBase> cachedUITable = new Dictionary<int, uOutGameUIBase>();

        [SerializeField]
        private List<int> prevUiList = new List<int>();

        void Awake()
        {
            Instance = this;

            if(outgameUIAtlas_ != null)
            {
                if(outgameUIAtlas_.spriteMaterial.mainTexture == null)
                {
                    //atlas 에셋번들에 텍스쳐를 약참조 하고 있기 때문에, atlas 로드 후
                    //텍스쳐를 로드해서 연결해줘야 한다.
                    Texture tex = Resources.Load<Texture>("OutGameUI_Atlas");
                    outgameUIAtlas_.spriteMaterial.mainTexture = tex;
                }
            }

            bool isBlock = false;
            string caller = this.name + "-Awake";
            SetInputBlocker(isBlock,false,caller);

            if (tutorialInputBlocker_ != null)
            {
                tutorialInputBlocker_.SetActive(false);
            }
        }

        public void OnApplicationQuit()
        {
        }

        private void OnDestroy()
        {
            if( outgameUIAtlas_ != null )
            {
                outgameUIAtlas_.spriteMaterial.mainTexture = null;
            }

            Instance = null;

            CurMainUI_ = null;
            CurSubUI_ = null;
            CurPopUpUI_ = null;
        }

        public void FadeReloadAssetBundle(System.Action end)
        {
            StartCoroutine(Co_ReloadAssetBundle(end));
        }

        private IEnumerator Co_ReloadAssetBundle(System.Action end)
        {
            yield return StartCoroutine(blindTexture_.Co_StartApear());

            if(UnityEngine.Object.Equals(Instance, null) == false)
            {
                //blindText 제외한 ui 모두 닫기
                if (Instance.CurMainUI_ != null)
                {
                    Instance.CurMainUI_.gameObject.SetActive(false);
                }
                if (Instance.CurSubUI_ != null)
                {
                    Instance.CurSubUI_.gameObject.SetActive(false);
                }
                if (Instance.CurPopUpUI_ != null)
                {
                    Instance.CurPopUpUI_.gameObject.SetActive(false);
                }
            }

            // 패치 클리어, 재로드
            AssetBundleManager.ReloadAssetBundle(AssetBundleType.Prefabs);

            // 재로드가 끝날때까지 대기
            yield return new WaitUntil(() =>
            {
                return !AssetBundleManager.IsPatching;
            });

            if(UnityEngine.Object.Equals(end, null) == false)
            {
                end();
            }
        }

        //누르는것과 동혹나게
        public static void OnEscapeOutGameUI()
        {
            if (Instance.indicator.IsShowIndicator)
            {
                Instance.indicator.OnEscapeIndicator();
                return;
            }
            if (Instance.IsInputBlockerEnabled() == true) { return; }

            //인게임 연출 중일때는 제외
            if (OutGameTutorialManager.Instance.curStepInfoList_ != null)
            {
                return;
            }

            if (Instance.CurPopUpUI_ != null)
            {
                Instance.CurPopUpUI_.OnClickClose();
                return;
            }

            else if (Instance.CurSubUI_ != null)
            {
                Instance.CurSubUI_.OnClickClose();
                return;
            }
            else if (Instance.CurMainUI_ != null)
            {
                // 아무것도 켜진 UI 가없다면 , 프로그램 종료.
                if (Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_Intro)
                {
                    muTitle title = Instance.CurMainUI_ as muTitle;
                    if (title != null)
                    {
                        title.OnEscapeMuTitle();
                    }
                }
                else if (Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_Character)
                {
                    Instance.CloseMainUI();
                }
                else if (Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_CharGacha)
                {
                    Instance.CloseMainUI();
                }
                else if (Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_FirstOpening)
                {
                }
				else if (Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_CharacterSelect)
				{
				}
				else
                {
                    // 타이틀 , 게임 진행중 상태에서 종료 하려 할 시  (게임 진행중 상태는 모르겠음,,)
                    // 마이페이지 옵션 타이틀 이이고 ,닫기버튼(X) 아무것도 없을때 
                    // 게임 종료처리 해줌 .  
                    string title = StringLocalUtil.GetStrTable("popup_title01");
                    string msg = StringLocalUtil.GetStrTable("ask_game_exit");
                    Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn, new popTwoBtnData(title, msg, () => { Application.Quit(); }, null));
                }
            }

            return;
            
        }

        public void ClearPrevUIList()
        {
            prevUiList.Clear();
        }

        int MakeUIKey(eOutGameMainUIType type)
        {
            int typeInt = (int)type;
            int ret = typeInt + 1000;
            return ret;
        }

        int MakeUIKey(eOutGamePopUpUIType type)
        {
            int typeInt = (int)type;
            int ret = typeInt + 20000;
            return ret;
        }

        int MakeUIKey(eOutGameSubUIType type)
        {
            int typeInt = (int)type;
            int ret = typeInt + 10000;
            return ret;
        }

        void ShowPrevUI(int curuikey)
        {
            if(prevUiList.Count > 0)
            {
                int prevUiKey = prevUiList[prevUiList.Count -1];
                if(prevUiKey > 20000)
                {
                    if(CurPopUpUI_ != null)
                    {
                        return;
                    }
                    CurPopUpUI_ = cachedUITable[prevUiKey] as uOutGamePopUpUIBase;
                    CurPopUpUI_.gameObject.SetActive(true);
                }
                else if(prevUiKey > 10000)
                {
                    if(CurSubUI_ != null)
                    {
                        return;
                    }
                    CurSubUI_ = cachedUITable[prevUiKey] as uOutGameSubUIBase;
                    CurSubUI_.gameObject.SetActive(true);
                }
                else if(prevUiKey > 1000)
                {
                    if(CurMainUI_ != null)
                    {
                        return;
                    }
                    CurMainUI_ = cachedUITable[prevUiKey] as uOutGameMainUIBase;
                    CurMainUI_.gameObject.SetActive(true);
                    CurMainUI_.OnOpened(null);
                }

                prevUiList.Remove(prevUiKey);
            }
        }

        #region MainUI
        public uOutGameMainUIBase CurMainUI_ { get; private set; }

        public void OpenMainUI( eOutGameMainUIType _uiType, OutGameUIOptionBase _option = null)
        {
            int key = MakeUIKey(_uiType);

            GameObject uiPrefab = null;
            if (cachedUITable.ContainsKey(key) == false)
            {
                uiPrefab = ResourceManager.Instance.LoadUIPrefab(uiPrefabDirectoryFullPath_ + _uiType.ToString()) as GameObject;
                if (uiPrefab == null) { return; }
            }

            if( CurSubUI_ != null )
            {
                CloseSubUI();
            }
            if( CurPopUpUI_ != null)
            {
                ClosePopUpUI();
            }

			if( _uiType == eOutGameMainUIType.MU_Character && CurSubUI_ != null && CurSubUI_.GetUIType() == eOutGameSubUIType.SU_StageReady )
			{
				// 서브 uI인 스테이지 선택 창을 닫도록 한다.
                CloseSubUI();
			}

            // prevUI 리스트에서 삭제
            if (prevUiList.Contains(key))
            {
                prevUiList.Remove(key);
            }


            bool isBlock = true;
            string caller = name + "-Co_OpenMainUI";
            SetInputBlocker(isBlock, false, caller);

            blindTexture_.StartApear(delegate ()
            {

                uOutGameMainUIBase nextOpenUi = null;
                if (CurMainUI_ != null && _uiType == CurMainUI_.GetUIType())
                {
                    // 같은 UI를 다시 열면 지금 것을 닫고 지운 뒤 새로 만든다.
                    uOutGameMainUIBase sameMainUI = CurMainUI_;
                    CurMainUI_ = null;
                    sameMainUI.gameObject.SetActive(false);
                    sameMainUI.OnClosed(sameMainUI.CloseOption);
                    DestroyImmediate(sameMainUI.gameObject);
                    cachedUITable.Remove(key);
                }
                if (cachedUITable.ContainsKey(key) == false)
                {
                    if (uiPrefab == null)
                    {
                        uiPrefab = ResourceManager.Instance.LoadUIPrefab(uiPrefabDirectoryFullPath_ + _uiType.ToString()) as GameObject;
                    }

                    if (uiPrefab == null) { return; }

                    GameObject uiObj = NGUITools.AddChild(outGameMainUIRoot_.gameObject, uiPrefab) as GameObject;
#if UNITY_EDITOR
                    Debug.Log("Lord uiObj");
                    UIPanel panel = uiObj.GetComponent<UIPanel>();
                    if (panel != null)
                    {
                        UnityEditor.Undo.RegisterCreatedObjectUndo(uiObj, "Create" + uiObj);
                    }
#endif
                    cachedUITable.Add(key, uiObj.GetComponent<uOutGameUIBase>());
                }

                nextOpenUi = cachedUITable[key] as uOutGameMainUIBase;

                if (CurMainUI_ != null)
                {
                    int prevKey = MakeUIKey(CurMainUI_.GetUIType());
                    if (prevUiList.Contains(prevKey) == false)
                    {
                        prevUiList.Add(prevKey);
                    }

                    uOutGameMainUIBase currentActiveMainUI = CurMainUI_;
                    CurMainUI_ = null;
                    currentActiveMainUI.gameObject.SetActive(false);
                    currentActiveMainUI.OnClosed(currentActiveMainUI.CloseOption);
                }

                if (nextOpenUi != null)
                {
                    blindTexture_.StartDisapear(delegate ()
                   {

                   }, 0.1f);
                    bool isBlocking = false;
                    string unblockCaller = name + "-Co_OpenMainUI";
                    SetInputBlocker(isBlocking, false, unblockCaller);

                    CurMainUI_ = nextOpenUi;
                    nextOpenUi.gameObject.SetActive(true);
                    nextOpenUi.OnOpened(_option);
                }

              

            }, 0.1f);
        }

        public void CloseMainUI()
        {
            if (CurMainUI_ == null) { return; }

            bool isBlock = true;
            string caller = name + "-Co_CloseMainUI";
            SetInputBlocker(isBlock, false, caller);
            blindTexture_.StartApear(delegate ()
            {
                uOutGameMainUIBase currentActiveMainUI = CurMainUI_;
                CurMainUI_ = null;
                currentActiveMainUI.OnBeforeClosed(null);
                currentActiveMainUI.gameObject.SetActive(false);
                currentActiveMainUI.OnClosed(null);

                int currentActiveMainUIKey = MakeUIKey(currentActiveMainUI.GetUIType());

                if (prevUiList.Count > 0)
                {
                    ShowPrevUI(currentActiveMainUIKey);
                }

                blindTexture_.StartDisapear(delegate ()
                {
                    bool isBlocking = false;
                    string unblockCaller = name + "-Co_CloseMainUI";
                    SetInputBlocker(isBlocking, false, unblockCaller);
                }, 0.1f);

                if (CurMainUI_ == null)
                {
                    int mainMenuUIkey = MakeUIKey(eOutGameMainUIType.MU_MainMenu);
                    if (cachedUITable.ContainsKey(mainMenuUIkey))
                    {
                        CurMainUI_ = cachedUITable[mainMenuUIkey] as uOutGameMainUIBase;
                        CurMainUI_.gameObject.SetActive(true);
                    }
                }

            }, 0.1f);
        }
        #endregion

        #region SubUI
        public uOutGameSubUIBase CurSubUI_ { get; private set; }
        public uOutGameSubUIBase OpenSubUI(eOutGameSubUIType _uiType, OutGameUIOptionBase _option = null)
        {
            var curUi = CurSubUI_;

            bool isInputBlock = (curUi != null);

            if(isInputBlock)
            {
                var excludeUI = new List<eOutGameSubUIType> { eOutGameSubUIType.SU_BuildingRestoreEffect, eOutGameSubUIType.SU_BuildingRestoreCompleteEffect };
                isInputBlock = !excludeUI.Contains(curUi.GetUIType());
            }

            if (isInputBlock
                && _uiType == eOutGameSubUIType.SU_CharacterPuzzle
                && _option != null)
            {
                isInputBlock = !(_option is CharacterPuzzleFXData);
            }
            if ( isInputBlock
                && curUi.GetUIType() != eOutGameSubUIType.SU_BuildingRestoreEffect && curUi.GetUIType() != eOutGameSubUIType.SU_BuildingRestoreCompleteEffect)
            {
                if(_uiType == curUi.GetUIType())
                {
                    curUi.OnOpened(_option);
                    return curUi;
                }

                int currentActiveSubUi = MakeUIKey(curUi.GetUIType());
                if (prevUiList.Contains(currentActiveSubUi) == false)
                {
                    prevUiList.Add(currentActiveSubUi);
                }
            }

            int key = MakeUIKey(_uiType);
            if( prevUiList.Contains(key) )
            {
                prevUiList.Remove(key);
            }

            uOutGameSubUIBase nextOpenUi = null;
            if (cachedUITable.ContainsKey(key) == false)
            {
                GameObject uiPrefab = ResourceManager.Instance.LoadUIPrefab(uiPrefabDirectoryFullPath_ + _uiType.ToString()) as GameObject;
                GameObject uiObj = NGUITools.AddChild(outGameSubUIRoot_.gameObject, uiPrefab) as GameObject;
                cachedUITable.Add(key, uiObj.GetComponent<uOutGameUIBase>());
            }
            nextOpenUi = cachedUITable[key] as uOutGameSubUIBase;

            CurSubUI_ = nextOpenUi;

            if (curUi != null)
            {
                uOutGameSubUIBase currentActiveSubUi = (curUi as uOutGameSubUIBase);
                currentActiveSubUi.gameObject.SetActive(false);
                currentActiveSubUi.OnClosed(currentActiveSubUi.CloseOption);
            }

            if (nextOpenUi != null)
            {
                nextOpenUi.gameObject.SetActive(true);
                nextOpenUi.OnOpened(_option);

                if (SceneManager.GetActiveScene().name == "Game")
                {
                    OutGameUIEscapeKeyProcess outGameUIEscapeKeyCtrl = CurSubUI_.GetComponent<OutGameUIEscapeKeyProcess>();
                    if (outGameUIEscapeKeyCtrl == null)
                        CurSubUI_.gameObject.AddComponent<OutGameUIEscapeKeyProcess>();
                }
            }

            return CurSubUI_;
        }

        public void CloseSubUI(OutGameUIOptionBase _option = null, CloseSubUICallback _onCloseSubUICallback = null)
		{
            if (CurSubUI_ == null) { return; }

            uOutGameSubUIBase currentActiveSubUi = CurSubUI_;
            CurSubUI_ = null;
            currentActiveSubUi.gameObject.SetActive(false);
            currentActiveSubUi.OnClosed(_option);
            try
            {
                _onCloseSubUICallback.onClosed_();
            }
            catch { }

            if (prevUiList.Count > 0)
            {
                ShowPrevUI(MakeUIKey(currentActiveSubUi.GetUIType()));
            }
        }

        public void CloseSubUI(eOutGameSubUIType _uiType, OutGameUIOptionBase _option = null, CloseSubUICallback _onCloseSubUICallback = null)
		{
            if (CurSubUI_ == null) { return; }

            if (CurSubUI_.GetUIType() != _uiType) return;

            this.CloseSubUI(_option, _onCloseSubUICallback);
        }

        public void CloseSubUI(uOutGameSubUIBase _ui, OutGameUIOptionBase _option = null, CloseSubUICallback _onCloseSubUICallback = null)
		{
			if (CurSubUI_ == null) { return; }

			if (CurSubUI_.Equals(_ui) == false)
            {
                return;
            }

            this.CloseSubUI(_ui.GetUIType(), _option, _onCloseSubUICallback);
        }

        #endregion

        #region PopUpUI

        public uOutGamePopUpUIBase CurPopUpUI_ { get; private set; }

        public uOutGamePopUpUIBase OpenPopUpUI(eOutGamePopUpUIType _uiType, OutGameUIOptionBase _option = null)
        {
            if (_uiType == eOutGamePopUpUIType.POP_Friend)
            {
                if (Singleton<PlatformManager>.Instance.LoginType == PlatformManager.eLoginType.Obnenix)
                {
                    _uiType = eOutGamePopUpUIType.POP_FriendObnenix;
                }
                else if(Singleton<DeviceInfoManager>.Instance.cachedCountryCode == "kr")
                {
                    _uiType = eOutGamePopUpUIType.POP_FriendObnenix;
                }
            }

            uOutGamePopUpUIBase currentActivePopUpUI = CurPopUpUI_;
            if (currentActivePopUpUI != null)
            {
                if(_uiType == currentActivePopUpUI.GetUIType())
                {
                    currentActivePopUpUI.OnOpened(_option);
                    return currentActivePopUpUI;
                }

                int currentActivePopUpKey = MakeUIKey(currentActivePopUpUI.GetUIType());
                if (prevUiList.Contains(currentActivePopUpKey) == false)
                {
                    prevUiList.Add(currentActivePopUpKey);
                }
            }

            uOutGamePopUpUIBase nextOpenPopUpUI = null;
            int key = MakeUIKey(_uiType);
            if (prevUiList.Contains(key))
            {
                prevUiList.Remove(key);
            }

            if (cachedUITable.ContainsKey(key) == false)
            {
                GameObject uiPrefab = ResourceManager.Instance.LoadUIPrefab(uiPrefabDirectoryFullPath_ + _uiType.ToString()) as GameObject;


                GameObject uiObj = NGUITools.AddChild(outGamePopUiRoot_.gameObject, uiPrefab) as GameObject;
#if UNITY_EDITOR
                Debug.Log("Lord uiObj");
                UIPanel panel = uiObj.GetComponent<UIPanel>();
                if(panel != null)
                {
                    UnityEditor.Undo.RegisterCreatedObjectUndo(uiObj, "Create" + uiObj);
                }
#endif
                cachedUITable.Add(key, uiObj.GetComponent<uOutGameUIBase>());
            }
            nextOpenPopUpUI = cachedUITable[key] as uOutGamePopUpUIBase;

            CurPopUpUI_ = nextOpenPopUpUI;

            if (currentActivePopUpUI != null)
            {
                uOutGamePopUpUIBase closedPopupUI = currentActivePopUpUI;
                closedPopupUI.gameObject.SetActive(false);
                closedPopupUI.OnClosed(closedPopupUI.CloseOption);
            }

            if (nextOpenPopUpUI != null)
            {
                nextOpenPopUpUI.gameObject.SetActive(true);
                nextOpenPopUpUI.OnOpened(_option);

                if (SceneManager.GetActiveScene().name == "Game")
                {
                    OutGameUIEscapeKeyProcess outGameUIEscapeKeyCtrl = CurPopUpUI_.GetComponent<OutGameUIEscapeKeyProcess>();
                    if (outGameUIEscapeKeyCtrl == null)
                        CurPopUpUI_.gameObject.AddComponent<OutGameUIEscapeKeyProcess>();
                }
            }

            return nextOpenPopUpUI;
        }

        public void ClosePopUpUI(uOutGamePopUpUIBase target = null, OutGameUIOptionBase _option = null, ClosePopupUiCallback _onClosePopUpUICallback = null)
        {
            if (CurPopUpUI_ == null) { return; }

            uOutGamePopUpUIBase closedPopupUI = CurPopUpUI_;
            CurPopUpUI_ = null;
            closedPopupUI.gameObject.SetActive(false);
            closedPopupUI.OnClosed(_option);
            try
            {
                _onClosePopUpUICallback.onClosed_();
            }
            catch { }
            if (prevUiList.Count > 0)
            {
                ShowPrevUI(MakeUIKey(closedPopupUI.GetUIType()));
            }
        }
        #endregion

        public void OnApplicationFocus(bool isFocused)
        {
            if (null != CurMainUI_ && CurMainUI_.GetUIType() != eOutGameMainUIType.MU_Intro && isFocused == false)
            {
            }
        }

        public void OnApplicationPause(bool paused)
        {
            //Android - 게임 최소화 후 재 진입시 로그인 처리 안되는 현상 발생함.
#if UNITY_ANDROID && !UNITY_EDITOR
            if (paused == false && null != GameUIManager.I)
            {
                OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, new popOneBtnData(StringLocalUtil.GetStrTable("ingame_07"), StringLocalUtil.GetStrTable("ingame_02"), null, string.Empty));
            }
#endif
        }

        #region Item GET

        public bool CheckAndOpenCharacterPuzzleGetUI(eGoodsType _pieceType, fxPuzzleGet.PuzzleFXType _isSkip = fxPuzzleGet.PuzzleFXType.Normal, System.Action _onCloseAllUI = null)
        {
            if(_pieceType != eGoodsType.CharacterPiece && _pieceType != eGoodsType.CharSpecialPiece)
            {
                Debug.LogException(new System.Exception("CheckAndOpenCharacterPuzzleGetUI() 인자값 에러 - 캐릭터 조각 관련 값만 세팅해주세요"));
            }

            if (UserInfoManager.Instance.UserInfo.characterPuzzleInfo.HasFX)
            {
                var getPuzzleInfo = UserInfoManager.Instance.UserInfo.characterPuzzleInfo.GetFirstNewPuzzleInfo();
                System.Action delAllClosed = () =>
                {
                    if (_onCloseAllUI != null)
                    {
                        _onCloseAllUI();
                    }
                };
                // SU_CharacterPuzzle
                uOutGameSubUIBase puzzleFx = OpenSubUI(eOutGameSubUIType.SU_CharacterPuzzle, new CharacterPuzzleFXData(getPuzzleInfo, null, _isSkip, delAllClosed));
                puzzleFx.onClosed_ = () =>
                {
                    if (getPuzzleInfo.charIdx <= 0)
                    {
                        ItemGetPopUp(_pieceType, getPuzzleInfo.prevPieceInfo.char_midx, 1, null, string.Empty, () =>
                        {
                        
                            delAllClosed();
                        });
                    }
                };

                return true;
            }
           
            return false;
        }

        /// <summary>
        /// 수신메일, 획득 아이템 정보를 판별하여, 해당 보상정보에 맞는 아이템 획득 팝업을 띄운다
        /// NOTE : 특별한 경우가 아니면 사용을 지양할 것.
        /// </summary>
        public void CheckAllTypesRewardAndShowGetPopup(get_goods_info[] _getGoodsInfo, mail_box_info[] _mailInfo, char_info[] _charInfo, System.Action _onClosedAll = null,bool _isSpecialCharacter=true, bool _isSkipPuzzleEffect=false)
        {
            bool haveGetGoodsInfo = (_getGoodsInfo != null && _getGoodsInfo.Length > 0);
            bool haveReceivedMailInfo = (_mailInfo != null && _mailInfo.Length > 0);
            bool haveGetCharaterInfo = (_charInfo != null && _charInfo.Length > 0);

            get_goods_info getGoodsInfo = null;
            if (haveGetGoodsInfo) getGoodsInfo = _getGoodsInfo[0];
            mail_box_info mailInfo = null;
            if (haveReceivedMailInfo) mailInfo = _mailInfo[0];
            char_info charInfo = null;
            if (haveGetCharaterInfo) charInfo = _charInfo[0];

            //캐릭터 조각이 있을 경우, 캐릭터조각 연출결과 확인
            eGoodsType pieceType = eGoodsType.None;
            if(_isSpecialCharacter)
            {
                pieceType = eGoodsType.CharSpecialPiece;
            }
            else
            {
                pieceType = eGoodsType.CharacterPiece;
            }

            fxPuzzleGet.PuzzleFXType skipType = fxPuzzleGet.PuzzleFXType.Normal;
            if (_isSkipPuzzleEffect == false)
            {
                skipType = fxPuzzleGet.PuzzleFXType.Normal;
            }
            else
            {
                skipType = fxPuzzleGet.PuzzleFXType.Skip;
            }

            if (CheckAndOpenCharacterPuzzleGetUI( pieceType, skipType, _onClosedAll))
            {
                return;
            }

            if (haveGetCharaterInfo)
            {
                var suCharacterGeteUIData = new suCharacterGetUIData(charInfo, null, true);
                uOutGameSubUIBase go = OpenSubUI(eOutGameSubUIType.SU_CharacterGet, suCharacterGeteUIData);
                go.onClosed_ = _onClosedAll;
                return;
            }

            if (haveGetGoodsInfo)
            {
                ItemGetPopUp((eGoodsType)getGoodsInfo.goods_type, getGoodsInfo.goods_price, getGoodsInfo.goods_vol, mailInfo, string.Empty, _onClosedAll);
            }
            else if (haveReceivedMailInfo)
            {
                ItemGetPopUp((eGoodsType)mailInfo.goods_type, mailInfo.goods_price, mailInfo.goods_vol, mailInfo, string.Empty, _onClosedAll);
            }
        }

        //Simple PopUp
        public uOutGamePopUpUIBase SimpleOneBtnPopUp(string title , string msg)
        {
            uOutGamePopUpUIBase go =  OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, new popOneBtnData(title, msg, null, string.Empty));
            return go;
        }

        /// <summary>
        /// ItemGetPopUp은 단순 팝업 처리를 해주는 역활만 하고 ,
        /// mailInfo에 대한 수신 처리(보상 제공)는 밖에서 해줘야함. 
        /// 특별한 경우가 아니면 메일 수신 처리를 하는 함수(UserInfoManager.Instance.ReceiveMail..) 사용을 지양할 것.
        /// </summary>
        uOutGamePopUpUIBase ItemGetPopUpBase(GoodsData data, mail_box_info _recievedMailInfo, string _title = "", System.Action _onCloseAllPopup = null) 
        {
            uOutGamePopUpUIBase itemGetPopup = OpenPopUpUI(eOutGamePopUpUIType.POP_ItemGet, new popItemGetData(data) { mailInfo_ = _recievedMailInfo, title_ = _title });
            itemGetPopup.onClosed_ = () =>
            {
                if(_onCloseAllPopup!=null)
                {
                    _onCloseAllPopup();
                }
            };

            return itemGetPopup;
        }

		public uOutGamePopUpUIBase ItemGetPopUp(GoodsData data, mail_box_info _recievedMailInfo, string _title = "", System.Action _onCloseAllPopup = null)
		{
            return ItemGetPopUpBase(data, _recievedMailInfo, _title, _onCloseAllPopup);
        }

        public uOutGamePopUpUIBase ItemGetPopUp(mst_character_skill data, mail_box_info _recievedMailInfo, string _title = "", System.Action _onCloseAllPopup = null)
        {
            return ItemGetPopUpBase(new GoodsData(data), _recievedMailInfo, _title, _onCloseAllPopup);
        }

        public uOutGamePopUpUIBase ItemGetPopUp(eGoodsType _goodsType, int _goodsPrice, int _goodsVolume, mail_box_info _mailInfo,string _title="" ,System.Action _onCloseAllPopup = null)
        {
            return ItemGetPopUpBase(new GoodsData(_goodsType,_goodsPrice,_goodsVolume), _mailInfo, _title,_onCloseAllPopup);
        }

        #endregion

        #region ServerNoticePopup
        public void OpenServerSeasonSpecialPriceNoticePopup( System.Action _onClose = null)
        {
            notice_list seasonNoticeInfo = UserInfoManager.Instance.UserInfo.noticeInfo_.SeasonSpecialPriceNoticeInfo_;
            OutGameUIManager.Instance.OpenServerNoticePopup(seasonNoticeInfo,true,_onClose);
        }

        public void OpenServerNoticePopup(notice_list _noticeInfo, bool _ignoreAlreadyShown ,System.Action _onClose = null)
        {
            if (UserInfoManager.Instance.UserInfo.noticeInfo_.IsSpecialPriceNotice(_noticeInfo))
            {
				// 100 - END : GM 에서 공지를 조작 할 수 있기 때문에 클라이언트에서 구매가능한지 판단해주는 로직이 필요함.
				// msg_type 30, 31을 공지목록에서 받았을 경우 해당 조건에 맞지 않으면 리턴한다.
				// msg_type 30은 무료시즌패스에 대한 세일정보알림이고, 무료시즌패스를 구매 할 수 있는지에 대한 처리가 필요하다.
				// msg_type 31은 시즌패스 베이직 에 대한 세일정보알림이고, 시즌패스 베이직을 구매 할 수 있는지에 대한 처리가 필요하다.
			
				bool isPossibleToBuy = UserInfoManager.Instance.UserInfo.noticeInfo_.IsPossibleToBuySpecialPrice(_noticeInfo);
				if (isPossibleToBuy == false)
				{
					if (_onClose != null)
					{
						_onClose();
					}

					return;
				}
			}

            Co_OpenServerNoticePopup(_noticeInfo, _ignoreAlreadyShown, _onClose);
        }

        private void Co_OpenServerNoticePopup(notice_list _noticeInfo, bool _ignoreAlreadyShown, System.Action _onClose = null)
        {
            string title = string.Empty;
            string msg = string.Empty;
            string imgUrl = string.Empty;

            if (!string.IsNullOrEmpty(_noticeInfo.msg_title))
            {
                title = _noticeInfo.msg_title;
            }

            //msg_index가 있으면 테이블에서 뽑아오고, 아니면 msg를 출력.
            if (_noticeInfo.msg_index > 0)
            {
                msg = StringLocalUtil.GetStrTable(_noticeInfo.msg_index.ToString());
            }
            else if (!string.IsNullOrEmpty(_noticeInfo.msg))
            {
                msg = _noticeInfo.msg;
            }

            switch (_noticeInfo.msg_type)
            {
                case 1:
                    {
                        System.Action closedAction = null;
                        closedAction += _onClose;
                        popOneBtnData oneBtnPopupData = new popOneBtnData(title, msg, null, imgUrl);
                        uOutGamePopUpUIBase simpleMsgPopup = OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, oneBtnPopupData);
                        simpleMsgPopup.onClosed_ = closedAction;
                    }
                    break;
                case 2:
                    {
                        System.Action closedAction = () => Application.Quit();
                        closedAction += _onClose;
                        popOneBtnData oneBtnPopupData = new popOneBtnData(title, msg, null, imgUrl);
                        uOutGamePopUpUIBase simpleMsgPopup = OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, oneBtnPopupData);
                        simpleMsgPopup.onClosed_ = closedAction;
                    }
                    break;
                case 3:
                    {
                        System.Action closedAction = () => Application.Quit();
                        closedAction += _onClose;
                        popOneBtnData oneBtnPopupData = new popOneBtnData(title, msg, null, imgUrl);
                        uOutGamePopUpUIBase simpleMsgPopup = OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, oneBtnPopupData);
                        simpleMsgPopup.onClosed_ = closedAction;
                    }
                    break;
                case 4:
                    {
                        title = StringLocalUtil.GetStrTable("update_01");
                        msg = StringLocalUtil.GetStrTable("update_03");
                        System.Action closedAction = () => Application.OpenURL(_noticeInfo.link_url);
                        closedAction += _onClose;
                        popOneBtnData oneBtnPopupData = new popOneBtnData(title, msg, null, imgUrl);
                        uOutGamePopUpUIBase simpleMsgPopup = OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, oneBtnPopupData);
                        simpleMsgPopup.onClosed_ = closedAction;
                    }
                    break;
                case 5:
                    {
                        title = StringLocalUtil.GetStrTable("update_01");
                        msg = StringLocalUtil.GetStrTable("update_02");
                        System.Action closedAction = () => Application.Quit();
                        closedAction += _onClose;
                        popOneBtnData oneBtnPopupData = new popOneBtnData(title, msg, null, imgUrl);
                        uOutGamePopUpUIBase simpleMsgPopup = OpenPopUpUI(eOutGamePopUpUIType.POP_OneBtn, oneBtnPopupData);
                        simpleMsgPopup.onClosed_ = closedAction;
                    }
                    break;
                case 10:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                    {
                        if(_ignoreAlreadyShown || (UserInfoManager.Instance.UserInfo.noticeInfo_.isNoticeAlreadyShown(_noticeInfo.msg_type) == false && UserInfoManager.Instance.UserInfo.noticeInfo_.IsNotShowAgainToday(_noticeInfo.msg_type) == false))
                        {
                            System.Action closedAction = null;
                            closedAction += _onClose;
                            ImagePopupDataBase imagePopupDialogData = new ImagePopupDataBase();
                            imagePopupDialogData.title_ = title;
                            imagePopupDialogData.noticeInfo_ = _noticeInfo;
                            imagePopupDialogData.linkUrl_ = _noticeInfo.link_url;
                            uOutGameSubUIBase imagePopup = OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_ImageNotice, imagePopupDialogData);

                            imagePopup.onClosed_ = closedAction;
                        }
                        else if (_onClose != null)
                        {
                            _onClose();
                        }
                    }
                    break;
                default:
                    if (_onClose != null)
                    {
                        _onClose();
                    }
                    break;
            }
        }

        #endregion
        
        #region ItemGetRecommendPopup

        /// <summary>
        /// _checKGoodsCount 이상 있으면 true리턴, 없으면, 아이템구매 추천 팝업 띄우고 false리턴
        /// </summary>
        public bool CheckEnoughAndOpenGoodsBuyRecommendPopup(eGoodsType _goodsType, int _checkGoodsCount)
        {
            int curGoodsCount = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(_goodsType);
            if (curGoodsCount >= _checkGoodsCount)
            {
                return true;
            }

            OpenGoodsBuyRecommendPopup(_goodsType);
            return false;
        }

        public void OpenGoodsBuyRecommendPopup(eGoodsType _goodsType)
        {
            string title = string.Empty;
            string msg = string.Empty;

            System.Action btnCallback = null;
            System.Action closedAction = null;
            switch (_goodsType)
            {
                case eGoodsType.Gold:
                    title = StringLocalUtil.GetStrTable("goods_buy_recommend_title");
                    msg = StringLocalUtil.GetStrTable("gold_buy_recommend");
                    btnCallback = () => OpenSubUI(eOutGameSubUIType.SU_GoldCharge);
                    closedAction = null;
                    break;
                case eGoodsType.Heart:
                    title = StringLocalUtil.GetStrTable("goods_buy_recommend_title");
                    msg = StringLocalUtil.GetStrTable("gold_heart_recommend");
                    btnCallback = () => OpenPopUpUI(eOutGamePopUpUIType.POP_HeartCharge);
                    closedAction = null;
                    break;
                case eGoodsType.Ruby:
                    title = StringLocalUtil.GetStrTable("goods_buy_recommend_title");
                    msg = StringLocalUtil.GetStrTable("gold_ruby_recommend");
                    btnCallback = () => OpenPopUpUI(eOutGamePopUpUIType.POP_RubyShop, new RubyShopData(suRubyShop.ShopTabs.Ruby));
                    closedAction = null;
                    break;
            }

            OpenPopUpUI(eOutGamePopUpUIType.POP_TwoBtn, new popTwoBtnData(title, msg, btnCallback, closedAction));
        }

        #endregion

        #region ReviewRequestPopup

        public bool CheckAndShowReviewRequestPopup(int _clearedStageID, System.Action _onCloseUI)
        {
            bool isShow = UserInfoManager.Instance.UserInfo.reviewInfo_.ShouldShowReviewPopup(_clearedStageID);
            if(isShow)
            {
                uOutGamePopUpUIBase reviewPopup = OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_ReviewRequest, null);
                reviewPopup.onClosed_ = 
                ()=>
                {
                    UserInfoManager.Instance.UserInfo.reviewInfo_.AddShowStage(_clearedStageID);
                    if(_onCloseUI != null)
                    {
                        _onCloseUI();
                    }
                };
            }

            return isShow;
        }

        #endregion
    }

}
