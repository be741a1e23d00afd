/*
 * Plays the chapter-opening conversation for one chapter: Init loads the chapter's rows, and each
 * row respawns up to two NPC characters, flips the speech bubble toward the speaker and types the
 * text one character at a time. The next button first completes the typing and then advances;
 * after the last row, the input blocker state captured in Init is restored and the popup closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class suChapterOpenDialogue : uOutGameSubUIBase
    {
        [SerializeField] ChapterOpenDialogueUIOpenOption questUISetting_;
        [SerializeField] uTweenStarter tweenStarter_;
        QuestUIOpenOption openOption_;

        /// <summary>
        /// Index of the row on screen, advanced only by OnClickNextButton.
        /// </summary>
        int curDialogueIndex = 0;
        MyData.Data.chapter_opening[] chapterOpeningTableInfoList_;

        [SerializeField] UISprite	nextBtnSprite_;
        [SerializeField] UILabel	dialogueText_;
        [SerializeField] GameObject	dialogueBg_;
        [SerializeField] GameObject	char1Root_;
        [SerializeField] GameObject	char2Root_;

        /// <summary>
        /// Whether the input blocker was on when Init ran; it is switched back on at the end only
        /// in that case.
        /// </summary>
        bool	isInputBlockerEnabled_ = false;

        GameObject	char1Obj_;
        GameObject	char2Obj_;

        /// <summary>
        /// Non-null while text is still typing; OnClickNextButton uses it to decide between
        /// finishing the text and advancing.
        /// </summary>
        Coroutine _dialogueCoroutine = null;
        string _dialogueText = string.Empty;
        float maxDialogueTextHeight = 100f;

        public override eOutGameSubUIType GetUIType()
        {
            return eOutGameSubUIType.SU_ChapterOpenDialogue;
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);

            // The option must be a ChapterOpenDialogueUIOpenOption; a null option makes Init fail
            // when it reads chapterId_.
            Init((ChapterOpenDialogueUIOpenOption)_optionBase);
        }

        public override void OnClosed(OutGameUIOptionBase _optionBase = null)
        {
            base.OnClosed(_optionBase);
        }

        public override void OnClickClose()
        {
            base.OnClickClose();

            tweenStarter_.PlayForward("close", delegate()
            {
                OutGameUIManager.Instance.CloseSubUI(this);
            });
        }

        void Init(ChapterOpenDialogueUIOpenOption _option)
        {
            isInputBlockerEnabled_ = OutGameUIManager.Instance.IsInputBlockerEnabled();
            // Turned off so the dialogue can take clicks even when input was blocked before it
            // opened.
            OutGameUIManager.Instance.TurnOffInputBlocker_NoRefCount(string.Empty);

            int chapterId = _option.chapterId_;

            chapterOpeningTableInfoList_ = DataManager.Getchapter_opening_chapter(chapterId);

            curDialogueIndex = 0;
            StartCoroutine(UpdateInfo(0));
        }

        IEnumerator UpdateInfo(int _dialogueIndex)
        {
            dialogueBg_.SetActive(false);
            dialogueText_.text = string.Empty;
            nextBtnSprite_.gameObject.SetActive(false);
            // Only the first row waits half a second before appearing; later rows show at once.
            if (_dialogueIndex == 0)
            {
                yield return new WaitForSeconds(0.5f);
            }
            UpdateCharacter(_dialogueIndex);
            UpdateDialogue(_dialogueIndex);
        }

        void UpdateCharacter(int _dialogueIndex)
        {
            // Characters are rebuilt for every row, even when the same ones stay on screen.
            if(char1Obj_ != null)
            {
                DestroyImmediate(char1Obj_);
            }
            if (char2Obj_ != null)
            {
                DestroyImmediate(char2Obj_);
            }

            var charInfo = chapterOpeningTableInfoList_[_dialogueIndex];


            int widthDetph = 103;

            // A character id of 0 or less leaves that side empty.
            if(charInfo.char1 > 0)
            {
                var npcObj1 = ResourceManager.Instance.InstantiateNPCSpine(charInfo.char1, char1Root_.transform, widthDetph);
                npcObj1.transform.localScale = Vector3.one;
                var skeletonAni1 = npcObj1.GetComponent<SkeletonAnimation>();
                // Any exception from setting the face animation is swallowed, so the character
                // stays on screen without that face.
                try { skeletonAni1.AnimationName = charInfo.char1_face; } catch { }
                char1Obj_ = npcObj1;
            }

            if(charInfo.char2 > 0)
            {
                var npcObj2 = ResourceManager.Instance.InstantiateNPCSpine(charInfo.char2, char2Root_.transform, widthDetph);
                npcObj2.transform.localScale = Vector3.one;
                var skeletonAni2 = npcObj2.GetComponent<SkeletonAnimation>();
                try { skeletonAni2.AnimationName = charInfo.char2_face; } catch { }
                char2Obj_ = npcObj2;
            }
        }

        void UpdateDialogue(int _dialogueIndex)
        {
            var info = chapterOpeningTableInfoList_[_dialogueIndex];
            var bgVelocityColor = dialogueBg_.transform.localScale;
            // Speaker 1 keeps the bubble at an x scale of 1, speaker 2 mirrors it to -1, and any
            // other value uses 1; y and z are kept.
            int widthFlipValue = 1;
            if (info.dialogue_char == 1)
            {
                widthFlipValue = 1;
            }
            else if (info.dialogue_char == 2)
            {
                widthFlipValue = -1;
            }

            dialogueBg_.SetActive(true);
            dialogueBg_.transform.localScale = new Vector3(widthFlipValue, bgVelocityColor.y, bgVelocityColor.z);

            _dialogueText = StringLocalUtil.GetStrTable(info.dialogue_string);
            // At 0.02 seconds per character, a 50-character line takes about one second.
            _dialogueCoroutine = StartCoroutine(DialogueAnimation(0.02f));
        }

        IEnumerator DialogueAnimation(float delay_time)
        {
            for (int i = 0;i < _dialogueText.Length;i++)
            {
                // Shows a growing prefix: "Hi!" appears as "H", then "Hi", then "Hi!".
                dialogueText_.text = _dialogueText.Substring(0, i + 1);
                yield return new WaitForSeconds(delay_time);
            }
            _dialogueCoroutine = null;
            nextBtnSprite_.gameObject.SetActive(true);
        }

        public void OnClickNextButton()
        {
            if (_dialogueCoroutine != null)
            {
                StopCoroutine(_dialogueCoroutine);
                _dialogueCoroutine = null;
                dialogueText_.text = _dialogueText;
                nextBtnSprite_.gameObject.SetActive(true);
                return;
            }

            curDialogueIndex++;
            // Advances while rows remain; with 3 rows, indices 1 and 2 are shown, and the click
            // after index 2 ends the dialogue.
            if (curDialogueIndex <= chapterOpeningTableInfoList_.Length-1)
            {
                Debug.Log("OnClickNextButton() - Update Next Dialogue");
                StartCoroutine(UpdateInfo(curDialogueIndex));
            }
            else
            {
                Debug.Log("OnClickNextButton() - ChapterOpenDialogue End");
                // The blocker is restored only if it was on when the dialogue opened.
                if (isInputBlockerEnabled_)
                {
                    OutGameUIManager.Instance.TurnOnInputBlocker_NoRefCount(string.Empty);
                }
                OnClickClose();
            }
        }
    }

    public class ChapterOpenDialogueUIOpenOption : OutGameUIOptionBase
    {
        public int chapterId_;
    }
}
