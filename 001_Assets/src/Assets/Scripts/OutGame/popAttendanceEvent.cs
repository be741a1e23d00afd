/*
 * Shows an attendance event popup. OnOpened stores the AttendanceEventPopupData it is given, then
 * Init does two things from the event id: it activates the matching reward list root, and it fills
 * that list's icons from the master rows for the event. A static instance is set in Awake, cleared
 * in OnDestroy, and searched for in the scene when it is missing. Closing plays the "close" tween
 * and asks the UI manager to close the popup only once the tween finishes.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class popAttendanceEvent : uOutGamePopUpUIBase 
    {
        #region Variables
            /// <summary>
            /// Shared handle to this popup, kept by Awake and OnDestroy and read through Instance.
            /// </summary>
            private static       popAttendanceEvent instance_           = null;    
            /// <summary>
            /// Inspector toggle: setting it reruns Init once on the next Update, using the data
            /// from the last opening.
            /// </summary>
            [SerializeField]
            private bool testEffect_;

            // data.
            private AttendanceEventPopupData data_ = null;

            [SerializeField] private uTweenStarter tweenStarter_ = null;
            /// <summary>
            /// One root per event id, where index is event id minus one; Init activates only that
            /// root.
            /// </summary>
            [SerializeField] private GameObject[] rewardListRoot_;
            /// <summary>
            /// Each icon list is indexed by master row position, so it needs at least as many icons
            /// as there are master rows for its event.
            /// </summary>
            [SerializeField] private LoginRewardEventRewardIcon[] dailyGiftRewardIconlist_7;
            [SerializeField] private LoginRewardEventRewardIcon[] dailyGiftRewardIconlist_14;
            [SerializeField] private LoginRewardEventRewardIcon[] dailyGiftRewardIconlist_30;
        #endregion

        #region Logic
            public static popAttendanceEvent Instance
            {
                get
                {
                    // Falls back to a scene search when Awake has not run yet or the instance was
                    // destroyed.
                    if(instance_ == null)
                        instance_ = FindObjectOfType<popAttendanceEvent>();
                    return instance_;
                }
            }

            void Awake()
            {
                instance_ = this;
            }
            public void OnDestroy()
            {
                instance_ = null;
            }

            void Update()
            {
                // The flag is cleared before Init runs, so Init runs once per toggle.
                if(testEffect_)
                {
                    testEffect_ = false;

                    Init();
                }
            }
            public override eOutGamePopUpUIType GetUIType() { return eOutGamePopUpUIType.POP_AttendanceEvent; }

            /// <summary>
            /// 팝업이 열림
            /// </summary>
            public override void OnOpened(OutGameUIOptionBase _optionBase = null)
            {
                base.OnOpened(_optionBase);

                // _optionBase must be an AttendanceEventPopupData, because the cast throws for any
                // other type and Init reads data_ right after it.
                data_ = (AttendanceEventPopupData)_optionBase;

                Init();
            }
            /// <summary>
            /// 팝업이 닫힘
            /// </summary>
            public override void OnClosed(OutGameUIOptionBase _optionBase = null)
            {
                base.OnClosed(_optionBase);
            }

            void Init()
            {
                // 보고있는 일일 이벤트용 보상 정보 생성
                var mstData = DataManager.Getmst_attendance_event_event_id(data_.recievedEventInfo_.event_id);
                
                // Shows only the reward list for the current event and hides every other list.
                for(int i=0; i<rewardListRoot_.Length; ++i)
                {
                    // For example, event id 2 gives target index 1, so only rewardListRoot_[1]
                    // stays active.
                    var targetIndex = data_.recievedEventInfo_.event_id - 1; // index는 0부터 시작하지만 값은 1부터시작
                    if(i == targetIndex)
                        rewardListRoot_[i].SetActive(true);
                    else
                        rewardListRoot_[i].SetActive(false);
                }

                // Row i of the master data goes to icon i of the list chosen by event id, together
                // with the received num and type.
                for(int i = 0; i < mstData.Length; i++)
                {
                    // An event id matching none of the three cases leaves every icon untouched.
                    switch(data_.recievedEventInfo_.event_id)
                    {
                        case (int)OutGameEventNotifier.eAttendanceEventType.Day7:
                        {
                            dailyGiftRewardIconlist_7[i].Init(i, mstData[i], data_.recievedEventInfo_.num, data_.recievedEventInfo_.type);
                            break;
                        }
                        case (int)OutGameEventNotifier.eAttendanceEventType.Day14:
                        {
                            dailyGiftRewardIconlist_14[i].Init(i, mstData[i], data_.recievedEventInfo_.num, data_.recievedEventInfo_.type);
                            break;
                        }
                        case (int)OutGameEventNotifier.eAttendanceEventType.Day30:
                        {
                            dailyGiftRewardIconlist_30[i].Init(i, mstData[i], data_.recievedEventInfo_.num, data_.recievedEventInfo_.type);
                            break;
                        }
                    }
                }
            }

            public override void OnClickClose()
            {
                base.OnClickClose();

                // The popup is closed from the tween's completion callback, so the close animation
                // plays fully first.
                tweenStarter_.PlayForward("close", () => 
                {
                    OutGameUIManager.Instance.ClosePopUpUI();
                });
            }
        #endregion
    }
}
