/*
 * A board device that counts down a mission block quota and calls Destroy on itself when the count
 * reaches zero. SetDevice looks up the quota for the device's block type in the stage's mission
 * data. SetRemainCount and AddRemainCount update the number shown on the count text. At zero, a
 * Collection mission that still has a remaining count first gets a flying effect toward the
 * mission icon, then the device is destroyed.
 */
using UnityEngine;
using SecureTypeForUnity;

namespace EveryPang.Game
{
    public class DeviceAnimalBox : DeviceBase
    {
        public TextMesh countText;

        [HideInInspector]
        public SecureInt remainCount = new SecureInt();

        public Animator animator { get; protected set; }

        protected override void Awake()
        {
            base.Awake();

            this.animator = this.GetComponent<Animator>();
        }

        public override void SetDevice(DeviceInfo device_info)
        {
            base.SetDevice(device_info);

            //---------------------------------------------------------------------------------------
            // set remain count
            //---------------------------------------------------------------------------------------
            for (int i = 0; i < GameStageManager.I.stageInfo.missionInfo.blockDataList.Count; i++)
            {
                MissionInfo.BlockData block_data = GameStageManager.I.stageInfo.missionInfo.blockDataList[i];

                if (block_data.type == this.deviceInfo.blockType)
                {
                    this.sprite.SetSprite((int)block_data.type);

                    this.SetRemainCount(block_data.count);
                }
            }

            this.animator.Play("Device_AnimalBox-Idle", 0, 0.0f);
        }

        public void SetRemainCount(int count_)
        {
            // Negative counts clamp to zero, so over-subtracting still lands on the destroy
            // branch. For example, count 2 with AddRemainCount(-3) gives -1, which is stored as 0.
            if (count_ < 0) count_ = 0;

            this.remainCount = (SecureInt)count_;

            this.countText.text = this.remainCount.ToString();

            if (this.remainCount <= 0)
            {
                if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.Collection &&
                    GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
                {
                    GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "MaterialMissionEffect");
                    obj.transform.SetParent(GameManager.I.root);
                    obj.transform.position = this.transform.position;

                    obj.GetComponent<MaterialMissionEffect>().Init(GameManager.I.missionBoard.missionBoardInfo.stageKind, 
                                                                    (int)this.deviceInfo.blockType, 
                                                                    this.transform.position, 
                                                                    GameManager.I.missionBoard.missionIcon.iconSprite.transform.position,
                                                                    this.sprite.transform.localScale);
                }

                this.Destroy();
            }
        }

        public void AddRemainCount(int add_)
        {
            this.SetRemainCount((int)this.remainCount + add_);
        }
    }
}
