/*
 * Runs the character pick screen. OnOpened spawns one spine character per entry of TargetCharMidxs
 * under the matching _uiVars slot, fills its grade, name and talk text, and starts with nothing
 * selected and confirm disabled. The left and right handlers select slot 0 or 1, which highlights
 * it, plays a happy animation and enables confirm. OnConfirm sends the chosen id to the server,
 * and on completion clears new-character info and slides in a dialog whose text Update types out
 * gradually. OnClickNext first completes the text, then calls the EndCallBack from the
 * CharacterSelectData option.
 */
using UnityEngine;
using System.Collections.Generic;
using EveryPang.Game;

namespace EveryPang.OutGame
{
    public class muCharacterSelect : uOutGameMainUIBase 
    {
        /* 임시 처리*/
        int[] TargetCharMidxs = new int[] { 201101, 202101 };// 바람이,사랑이
        /// <summary>
        /// Parallel to TargetCharMidxs by index, and _uiVars needs at least as many slots as either
        /// array.
        /// </summary>
        string[] TalkStringTableIDs = new string[] { "char_select02", "char_select03" };
        /*임시 처리 */        

        List<GameCharacterBase> _instanceCharList = new List<GameCharacterBase>();
        public UIButtonScale _confirmButton;
        public UISprite _confirmBGSP;
        public UISprite _confirmCheckSP;
        public UILabel _confirmLB;
        public CharacterSelectVar[] _uiVars;
        public CharacterSelectData _cachedUIData;

        public int _selectIndex { get; private set; }
        public GameObject _dialog;
        public UILabel _dialogLB;
        string _dialogFullMessage;
        int _dialogOffset;
        /// <summary>
        /// Seconds per typed character: 0.025 gives about 40 characters a second.
        /// </summary>
        float _delay = 0.025f;
        float _nextTime;
        public AnimationCurve _dialogCurv;
        public float _dialogMoveDuration = 0.4f;
        public GameObject _dialogBox;
        /// <summary>
        /// Blocks Next and background clicks while the dialog box is still sliding in.
        /// </summary>
        bool _isLockNextButton = false;
        public Transform _dialogStartPos;
        public Transform _dialogEndPos;

        public override eOutGameMainUIType GetUIType()
        {
            return eOutGameMainUIType.MU_CharacterSelect;
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            SoundManager.Instance.PlayBgm("bgm-Intro");
            base.OnOpened(_optionBase);

            // Without option data, the method returns before spawning characters or resetting
            // selection.
            if (_optionBase == null)
            {
                Debug.Log("CharacterSelect UIData Is null");
                return;
            }
            else
            {
                _cachedUIData = (CharacterSelectData)_optionBase;
            }

            // Deselecting before the characters exist is fine, because index -1 never touches
            // _instanceCharList.
            UpdateSelectIndex(-1);
            SetConfirmButton(false);

            // Characters from an earlier opening are destroyed first, so reopening does not stack
            // duplicates.
            if (_instanceCharList.Count > 0)
            {
                for (int i = 0; i < _instanceCharList.Count; i++)
                {
                    Destroy(_instanceCharList[i].gameObject);
                }
                _instanceCharList.Clear();
            }

            for (int i = 0; i < TargetCharMidxs.Length; i++)
            {
                var charObj = ResourceManager.Instance.InstantiateSpin(TargetCharMidxs[i], 101, "UI");
                charObj.transform.SetParent(_uiVars[i]._characterPOS);

                // Resetting position and scale after parenting puts the character exactly on the
                // slot anchor.
                charObj.transform.localPosition = Vector3.zero;
                charObj.transform.localScale = Vector3.one;

                // The list index matches the slot index, which UpdateSelectIndex relies on to pick
                // the animated character.
                _instanceCharList.Add(charObj.GetComponent<GameCharacterBase>());
                _uiVars[i]._characterStarControl.SetGrade(MyData.Data.DataManager.Getmst_character(TargetCharMidxs[i]).grade);
                Debug.Log(StringLocalUtil.MIDXToName(TargetCharMidxs[i]));
                _uiVars[i]._characterName.text = StringLocalUtil.MIDXToName(TargetCharMidxs[i]);
                _uiVars[i]._talkLB.text = StringLocalUtil.GetStrTable(TalkStringTableIDs[i]);
            }
        }

        void SetConfirmButton(bool state)
        {
            _confirmButton.enabled = state;

            Color g = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            Color w = Color.white;
            // Disabled greys the background, check mark and label at half brightness, and enabled
            // restores white.
            _confirmBGSP.color = state == false ? g : w;
            _confirmCheckSP.color = state == false ? g : w;
            _confirmLB.color = state == false ? g : w;
        }

        void UpdateSelectIndex(int index)
        {
            _selectIndex = index;
            for (int i = 0; i < _uiVars.Length; i++)
            {
                _uiVars[i].SetState(i == _selectIndex);
            }

            // -1 means nothing is selected, so no character animates.
            if (_selectIndex >= 0)
            {
                _instanceCharList[_selectIndex].PlayAnimation("happy", false);

                Util.SpineRandomSoundPlay(_instanceCharList[_selectIndex]);
            }


            // Confirm is enabled exactly when a slot is selected.
            SetConfirmButton(_selectIndex > -1);
        }

        public void OnClickLeftCharacter()
        {
            UpdateSelectIndex(0);
        }

        public void OnClickRightCharacter()
        {
            UpdateSelectIndex(1);
        }

        public void OnConfirm()
        {
            Debug.Log(_selectIndex);
            if (_selectIndex >= 0)
            {
                // The response goes to UpdateCharacterSelect through the delegate set. The
                // completion callback adds the follow-up steps.
                DelegateSet<cs_char_select_c> delset = DelegateSet<cs_char_select_c>.ErrorNDataDel(UserInfoManager.Instance.UpdateCharacterSelect);
                delset.SetCompleteDel(() =>
                {
                    //신규캐릭터 획득 완료
                    WWWRequest.Requestcheck_e(WWWRequest.FTEType.Select_Chatacter_End);
                    //신규캐릭터 정보 제거
                    UserInfoManager.Instance.UserInfo.characterInfo.ClearNewCharInfos();

                    // The dialog opens only after the server request completes, not at the moment
                    // of clicking.
                    ShowDialog();
                });

                // The id sent is the midx of the chosen slot. For example, slot 1 sends 202101.
                WWWRequest.Requestchar_select(delset, TargetCharMidxs[_selectIndex]);
            }
        }

        void ShowDialog()
        {
            bool state = true;
            _dialog.SetActive(state);

            _dialogFullMessage = StringLocalUtil.GetStrTable("tuto_start_101");
            _dialogOffset = 0;
            // A _nextTime of 0 tells Update to start timing from the first frame it types.
            _nextTime = 0;
            _isLockNextButton = true;

            // Moves the dialog box between the two anchors along _dialogCurv. The completion
            // callback unlocks the Next and background buttons.
            StartCoroutine(Util.Co_StartChangeWorldPos(_dialogBox, _dialogStartPos.transform.position, _dialogEndPos.transform.position, _dialogMoveDuration, _dialogCurv, false, () =>
            {
                _isLockNextButton = false;
            }));
        }

        public void OnClickNext()
        {
            if (_isLockNextButton == true)
                return;
            
            // The first click completes the text, and a click on the complete text ends the screen
            // through EndCallBack.
            if(_dialogLB.text != _dialogFullMessage)
            {
                OnClickDialogBackGround();
            }else if(_cachedUIData != null && _cachedUIData.EndCallBack != null)
            {
                _cachedUIData.EndCallBack();
            }
        }

        public void OnClickDialogBackGround()
        {
            if (_isLockNextButton == true)
                return;
            if (_dialog.activeSelf == false)
                return;

            if (string.IsNullOrEmpty(_dialogFullMessage) == true)
                return;

            // Setting the offset to the full length ends Update's typing loop on the next frame.
            _dialogOffset = _dialogFullMessage.Length;
            _dialogLB.text = _dialogFullMessage;
        }

        void Update()
        {
            if (_dialog.activeSelf == false)
                return;

            if (string.IsNullOrEmpty(_dialogFullMessage) == true)
                return;

            // Several characters can be added in one frame when the frame took longer than _delay.
            // For example, a 0.1 s frame catches up about four characters.
            while (_dialogOffset < _dialogFullMessage.Length && _nextTime <= RealTime.time)
            {
                if (_dialogLB.supportEncoding)
                {
                    // When the label supports NGUI markup, whole tags are skipped, so color codes
                    // never show half typed.
                    while (NGUIText.ParseSymbol(_dialogFullMessage, ref _dialogOffset))
                    {
                    }
                }
                ++_dialogOffset;

                // Skipping a tag at the end can push the offset past the length. The break keeps
                // Substring in range.
                if (_dialogOffset > _dialogFullMessage.Length)
                    break;

                // The first character is timed from now. Later ones add _delay to the previous
                // deadline, which keeps the pace even despite frame jitter.
                if (_nextTime == 0f)
                    _nextTime = RealTime.time + _delay;
                else
                    _nextTime += _delay;

                _dialogLB.text = _dialogFullMessage.Substring(0, _dialogOffset);
            }
        }
    }

    /// <summary>
    /// Per-slot UI references, serializable so each slot can be set in the inspector.
    /// </summary>
    [System.Serializable]
    public class CharacterSelectVar
    {
        public GameObject _talkGameObject;
        public UILabel _talkLB;
        public Transform _characterPOS;
        public NGUISpriteAnimation _characterSelectEff;
        public GameObject _characterSelectSP;
        public uStarControl _characterStarControl;
        public UILabel _characterName;

        public void SetState(bool state)
        {
            _talkGameObject.SetActive(state);

            // The effect object is toggled only while the effect is not playing, so a running
            // effect is not cut off by deselecting.
            if (_characterSelectEff.isPlay == false)
            {
                _characterSelectEff.gameObject.SetActive(state);
            }
            
            _characterSelectSP.SetActive(state);
        }
    }

    /// <summary>
    /// Option object passed to OnOpened. It carries the callback OnClickNext calls when the dialog
    /// is done.
    /// </summary>
    public class CharacterSelectData : OutGameUIOptionBase
    {
        public System.Action EndCallBack { get; private set; }

        public CharacterSelectData (System.Action endcallback)
        {
            EndCallBack = endcallback;
        }
    }
}
