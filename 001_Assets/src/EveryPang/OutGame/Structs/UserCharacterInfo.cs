/*
 * Tracks the characters the player owns and which of them are still marked as new. Server arrays
 * either replace the whole list through SetCharacterInfos or merge into it by char_idx through
 * AddOrUpdateCharacterInfo. Merging marks characters that were not held before as new, and
 * ConfirmNewCharInfo clears a mark. Each change to the marks in those two methods refreshes the
 * main menu or the character screen, whichever is the current main UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame {
    public class CharacterInfo
    {
        #region Properties
        public List<char_info> characterInfos { get; private set; }
        public List<int> newCharacterInfoIds { get; private set; }
        #endregion

        #region Constructors
        public CharacterInfo() {
            newCharacterInfoIds = new List<int>();
            characterInfos = new List<char_info>();
        }
        #endregion

        #region Publc Member Function
        /// <summary>
        /// True while at least one character is still unconfirmed.
        /// </summary>
        public bool IsNewCharInfo {
            get { return newCharacterInfoIds.Count > 0; }
        }

        /// <summary>
        /// Only an actual removal triggers the UI refresh, and an id that is not marked is just
        /// logged.
        /// </summary>
        public void ConfirmNewCharInfo(int charidx) {
            if (newCharacterInfoIds.Contains(charidx)) {
                newCharacterInfoIds.Remove(charidx);

                if (OutGameUIManager.Instance.CurMainUI_ != null) {
                    if (OutGameUIManager.Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_MainMenu) {
                        muMainMenu mainMenu = OutGameUIManager.Instance.CurMainUI_ as muMainMenu;
                        if (mainMenu != null) {
                            mainMenu.UpdateNewCharInfo();
                        }
                    }
                    else if (OutGameUIManager.Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_Character) {
                        muCharacter characterUI = OutGameUIManager.Instance.CurMainUI_ as muCharacter;
                        if (characterUI != null) {
                            characterUI.UpdateNewCharInfo();
                        }
                    }
                }
            }
            else {
                Debug.Log("Already Remove New CharInfo ID : " + charidx);
            }
        }

        public bool CheckNewCharInfo(int charidx) {
            return newCharacterInfoIds.Contains(charidx);
        }

        /// <summary>
        /// Clears every mark without refreshing any UI.
        /// </summary>
        public void ClearNewCharInfos() {
            newCharacterInfoIds.Clear();
        }

        /// <summary>
        /// Replaces the list without touching the new marks. Skill end times are turned into
        /// Time.time seconds: at Time.time 120.7 with skill1_time 30, skill1_endtime becomes 150. A
        /// negative skill1_time leaves the end time alone.
        /// </summary>
        public void SetCharacterInfos(char_info[] chars) {
            characterInfos = new List<char_info>(chars);

            for (int i = 0; i < characterInfos.Count; i++) {
                if (characterInfos[i].skill1_time >= 0) {
                    characterInfos[i].skill1_endtime = (int)Time.time + characterInfos[i].skill1_time;
                }
            }
        }

        /// <summary>
        /// These are linear scans where the first match wins, and null or false means no match. Two
        /// ids are kept apart: char_idx here and char_midx below.
        /// </summary>
        public char_info SearchCharInfoFromIdx(int idx) {
            for (int i = 0, max = characterInfos.Count; i < max; i++) {
                if (characterInfos[i].char_idx == idx) {
                    return characterInfos[i];
                }
            }
            return null;
        }

        public char_info SearchCharInfoFromMIdx(int midx) {
            for (int i = 0, max = characterInfos.Count; i < max; i++) {
                if (characterInfos[i].char_midx == midx) {
                    return characterInfos[i];
                }
            }
            return null;
        }

        public bool ContainMIDX(int midx) {
            for (int i = 0, max = characterInfos.Count; i < max; i++) {
                if (characterInfos[i].char_midx == midx) {
                    return true;
                }
            }
            return false;
        }

        public bool ContainIDX(int idx) {
            for (int i = 0, max = characterInfos.Count; i < max; i++) {
                if (characterInfos[i].char_idx == idx) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each incoming character replaces the first entry with the same char_idx or is appended.
        /// Appending runs the character achievement check, then marks the id as new unless it
        /// already is.
        /// </summary>
        public void AddOrUpdateCharacterInfo(char_info[] _chars) {
            if (_chars == null || _chars.Length <= 0) {
                return;
            }

            if (characterInfos == null || characterInfos.Count <= 0) {
                characterInfos = new List<char_info>();
            }

            for (int i = 0; i < _chars.Length; i++) {
                char_info charInfo = _chars[i];

                // The end time is computed before the merge, so a replaced entry gets a fresh end
                // time measured from this moment.
                if (charInfo.skill1_time >= 0) {
                    charInfo.skill1_endtime = (int)Time.time + charInfo.skill1_time;
                }

                bool thisCharAlreadyHaveCheck = false;

                // 같은 charIdx 찾아서 바꾸는 로직..
                for (int j = 0; j < characterInfos.Count; j++) {
                    if (charInfo.char_idx == characterInfos[j].char_idx) {
                        thisCharAlreadyHaveCheck = true;
                        // The stored object is swapped for the incoming one, so references held to
                        // the old entry no longer match the list.
                        characterInfos[j] = charInfo;
                        break;
                    }
                }

                if (thisCharAlreadyHaveCheck == false) {
                    characterInfos.Add(charInfo);
                    //퀘스트 캐릭터 업적 확인
                    Singleton<AchievementManager>.Instance.CharacterAchievement();
                    if (newCharacterInfoIds.Contains(charInfo.char_idx) == false) {
                        newCharacterInfoIds.Add(charInfo.char_idx);
                        // This is the same refresh as in ConfirmNewCharInfo, and no call is made
                        // when any other screen is current.
                        if (OutGameUIManager.Instance.CurMainUI_ != null) {
                            if (OutGameUIManager.Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_MainMenu) {
                                muMainMenu mainMenu = OutGameUIManager.Instance.CurMainUI_ as muMainMenu;
                                if (mainMenu != null) {
                                    mainMenu.UpdateNewCharInfo();
                                }
                            }
                            else if (OutGameUIManager.Instance.CurMainUI_.GetUIType() == eOutGameMainUIType.MU_Character) {
                                muCharacter characterUI = OutGameUIManager.Instance.CurMainUI_ as muCharacter;
                                if (characterUI != null) {
                                    characterUI.UpdateNewCharInfo();
                                }
                            }
                        }
                    }
                    else {
                        Debug.Log("Already New Charinfo : " + charInfo.char_idx);
                    }
                }
            }
        }

        #endregion


    }
}
