/*
 * Fills a mission icon and goal count from a MissionInfo. Material and ordinary goal missions show
 * a sprite shifted left next to an "X n" count, while boss missions show a centred boss sprite
 * with no count. Sprite ids are chosen per stage kind, and other material missions use the
 * material type's numeric value as the id.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class UIMissionIcon : MonoBehaviour
    {
        public MultipleNGUI2DSprite iconSprite;
        public UILabel missionCountLabel;

        public void Init(MissionInfo mission_info)
        {
            // Material kinds are checked first, so Find is handled here only if IsMaterialMission
            // accepts it; otherwise it reaches the last switch, which leaves the previous sprite
            // in place.
            if(MissionInfo.IsMaterialMission(mission_info.stageKind))
            {
                switch(mission_info.stageKind)
                {
                    case MyData.Data.eStageKind.Collection:       
                        {
                            iconSprite.SetSprite(901);
                        }                    
                        break;
                    case MyData.Data.eStageKind.Find:
                        {
                            iconSprite.SetSprite(501);
                        }                        
                        break;
                    case MyData.Data.eStageKind.RescueEggWorker:
                        {
                            iconSprite.SetSprite(202);
                        }
                        break;
                    default:
                        // Remaining material missions use the material type's numeric value
                        // directly as the sprite id.
                        iconSprite.SetSprite((int)mission_info.materialType);
                        break;
                }
                
                // The icon is moved 60 units left to make room for the count label.
                iconSprite.transform.localPosition = new Vector3(-60.0f, 0.0f, 0.0f);
                
                missionCountLabel.gameObject.SetActive(true);
                // For example, a goalValue of 15 shows "X 15".
                missionCountLabel.text = string.Format("X {0}", mission_info.goalValue);
            }
            else if(mission_info.stageKind == MyData.Data.eStageKind.HitBoss)
            {
                // Boss sprite ids are 800 plus the boss type's numeric value; type 2 gives 802.
                iconSprite.SetSprite(800 + (int)GameStageManager.I.boss.bossInfo.type);
                iconSprite.transform.localPosition = Vector3.zero;
                
                missionCountLabel.gameObject.SetActive(false);
            }
            else
            {
                switch(mission_info.stageKind)
                {
                    case MyData.Data.eStageKind.RemovePoison:       iconSprite.SetSprite(601);      break;
                    case MyData.Data.eStageKind.RemoveHypnosis:     iconSprite.SetSprite(701);      break;
                    case MyData.Data.eStageKind.RemoveHay:          iconSprite.SetSprite(201);      break;
                    case MyData.Data.eStageKind.RemoveIce:          iconSprite.SetSprite(401);      break;
                    case MyData.Data.eStageKind.SpreadAntidotes:    iconSprite.SetSprite(602);      break;
                    // Find sets no sprite here, and any kind not listed also keeps whatever sprite
                    // was set before.
                    case MyData.Data.eStageKind.Find:               break;
                }
                
                iconSprite.transform.localPosition = new Vector3(-60.0f, 0.0f, 0.0f);
                
                missionCountLabel.gameObject.SetActive(true);
                missionCountLabel.text = string.Format("X {0}", mission_info.goalValue);
            }
        }
    }
}
