/*
 * Shows a move hint on the board after the player has been idle: it marks the matchable blocks,
 * then repeatedly plays a direction arrow at the reference cell. SetHintInfo must be called before
 * Enable, because Enable, Pause and the hint effects all read hintInfo. Update is a small step
 * machine timed by _stepTime, and Pause or Enable resets it to the idle wait.
 */
using System.Collections.Generic;
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
    // 게임 중간에 이동 가능한 블럭을 힌트로 간단하게 보여준다.
    public class UIHintObject : MonoBehaviour
    {
        public GameObject pivot;

        public List<GameObject> hintEffectList = new List<GameObject>(); // 힌트 블럭 오브젝트 리스트

        private bool _directFlag;   // 바로 표시 플래그
        private int _step;          // 스텝
        private float _stepTime;    // 스텝 시간

        //
        // Properties
        //
        public Define.HintInfo hintInfo { get; private set; }// 힌트 정보
        public Animator animator { get; private set; }       // 에니메이터
        public bool isEnable { get; private set; }           // 활성 플래그
        public bool isPause { get; private set; }            // 일시 정지 플래그

        //
        // MonoBehaviour Functions
        //
        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        void Update()
        {
            if (isEnable == false) return;
            if (isPause) return;

            // Timeline: step 0 waits 4 s, or not at all when direct; step 1 waits 1 s and then
            // plays the arrow; step 2 waits 2 s and returns to step 1. The arrow therefore replays
            // every 3 s until the hint is disabled or paused.
            _stepTime += Time.deltaTime;

            //=======================================================
            // 4초 이내로 유저의 움직임 없을시에 다음 이동 가능 지점 1개를 array 하여 보여준다.
            switch (_step)
            {
                case 0:
                    if (_stepTime >= 4.0f || _directFlag)
                    {
                        CreateHintEffect();
                      
                        // The direct flag is consumed here, so later waits take the full 4 s.
                        SetDirect(false);
                        SetStep(1);
                    }
                    break;
                case 1:
                    if (_stepTime >= 1.0f)
                    {
                        pivot.SetActive(true);

                        // Any other state plays no clip, but the step still advances.
                        switch (hintInfo.state)
                        {
                            case Define.HintInfo.State.UP: animator.Play("Up", 0, 0.0f); break;
                            case Define.HintInfo.State.DOWN: animator.Play("Down", 0, 0.0f); break;
                            case Define.HintInfo.State.LEFT: animator.Play("Left", 0, 0.0f); break;
                            case Define.HintInfo.State.RIGHT: animator.Play("Right", 0, 0.0f); break;
                        }

                        SetStep(2);
                    }
                    break;
                case 2:
                    if (_stepTime >= 2.0f)
                    {
                        SetStep(1);
                    }
                    break;
            }
        }

        //
        // Functions
        //
        public void SetHintInfo(Define.HintInfo hint_info)
        {
            hintInfo = hint_info;            
        }

        public void SetDirect(bool direct_flag)
        {
            // Set this to true to skip the 4 s idle wait on the next step 0.
            _directFlag = direct_flag;
        }

        public void Enable(bool enable_)
        {
            isEnable = enable_;

            // Blocks from the previous hint are reset to WAIT before the new position is taken,
            // using whatever hintInfo is current.
            pivot.SetActive(false);
            isPause = false;

            RemoveHintEffect();

            if (isEnable)
            {
                gameObject.transform.position = GameUIManager.WorldToUI(hintInfo.benchmarkCell.transform.position);
            }

            SetStep(0);
        }

        public void Pause(bool pause_)
        {
            if (isEnable == false) return; // 활성화 되어있지 않는경우

            isPause = pause_;
            // Pausing hides the arrow, restores the blocks and rewinds to step 0, so resuming
            // starts a fresh 4 s wait; unpausing only clears the flag.
            if (isPause)
            {
                pivot.SetActive(false);
                RemoveHintEffect();

                SetStep(0);
            }
        }

        void CreateHintEffect()
        {
            // 힌트 블럭 띄워주기.
            for (int j = 0; j < hintInfo.enableMatchCellList.Count; j++)
            {
                Cell playBlockCell = hintInfo.enableMatchCellList[j];
                // Each cell in the list must have a linked block; its state is switched to HINT
                // here and back to WAIT on removal.
                playBlockCell.linkBlock.SetState(BlockBase.State.HINT);
            }
        }

        void RemoveHintEffect()
        {
            for (int j = 0; j < hintInfo.enableMatchCellList.Count; j++)
            {
                Cell playBlockCell = hintInfo.enableMatchCellList[j];
                playBlockCell.linkBlock.SetState(BlockBase.State.WAIT);
            }            
        }

        private void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }
    }
}
