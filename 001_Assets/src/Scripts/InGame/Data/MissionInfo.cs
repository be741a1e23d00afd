/*
 * Describes a stage's win condition: the mission kind, its limit and goal, per-type block counts,
 * extra material counts and boss settings. The mission kind is translated into the shared MyData
 * stage kind. That stage kind's enum name serves as missionId, and IsMaterialMission checks it
 * against a fixed set of stage kinds. Init restores the defaults that the field initializers also
 * set, such as goal 1 and boss action turn 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MyData;
using Data = MyData.Data;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    [Serializable]
    public class MissionInfo : ICloneable
    {
        /// <summary>
        /// NONE shares SCORE's value 0, so an unset mission reads as a score mission and maps to
        /// Score, not None.
        /// </summary>
        public enum MissionType
        {
            SCORE,
            DROP,
            COLLECTION
            ,REMOVE_POISON
            ,FIND
            ,REMOVE_HYPNOSIS
            ,HIT_BOSS
            ,FIND_ICE
            ,RESCUE_EGG_WORKER
            ,REMOVE_HAY
            ,REMOVE_ICE
            ,SPREAD_ANTIDOTES
            ,NONE = SCORE   // 이전 버전의 이름
        }

        [Serializable]
        public class BlockData
        {
            //--------------------------------------------------------------------------------------------------
            public BlockInfo.Type type;
            public int count;

            //--------------------------------------------------------------------------------------------------
            public BlockData()
            {
                type = BlockInfo.Type.NONE;
                count = 0;
            }

            //--------------------------------------------------------------------------------------------------
            public BlockData(BlockInfo.Type type_, int count_)
            {
                type = type_;
                count = count_;
            }
        }

        //--------------------------------------------------------------------------------------------------
        public string missionId { get { return stageKind.ToString(); } }

        //--------------------------------------------------------------------------------------------------
        public MyData.Data.eStageKind stageKind { get { return GetStageKind(); } }

        //--------------------------------------------------------------------------------------------------
        public bool isMaterialMission { get { return IsMaterialMission(); } }

        /// <summary>
        /// Drives stageKind, missionId and isMaterialMission, which are all recomputed from it on
        /// every read.
        /// </summary>
        public MissionType missioinType;
        public int limitValue;
        public List<BlockData> blockDataList = new List<BlockData>();
        public bool endlessDrop;

        //--------------------------------------------------------------------------------------------------
        [Range(1, int.MaxValue)]
        public int goalValue = 1;
        /// <summary>
        /// Three entries, zeroed in place by Init.
        /// </summary>
        public int[] addMaterialCount = new int[3];

        //--------------------------------------------------------------------------------------------------
        public int bossHp;
        /// <summary>
        /// Starts at 3 both here and in Init.
        /// </summary>
        public int bossActionTurn = 3;
        public BossAbility bossAbility;
        public MaterialType materialType;

        //--------------------------------------------------------------------------------------------------
        public void Init()
        {
            missioinType = MissionType.SCORE;
            limitValue = 0;
            blockDataList.Clear();
            for (int i = 0; i < addMaterialCount.Length; i++)
            {
                addMaterialCount[i] = 0;
            }
            bossHp = 0;
            bossActionTurn = 3;
            bossAbility = BossAbility.NONE;
            materialType = MaterialType.NONE;
            goalValue = 1;
        }

        //--------------------------------------------------------------------------------------------------
        private bool IsMaterialMission()
        {
            return IsMaterialMission(stageKind);
        }

        //--------------------------------------------------------------------------------------------------
        public static bool IsMaterialMission(Data.eStageKind stage_kind)
        {
            // Five stage kinds count as material missions: Drop, Collection, Find, FindIce and
            // RescueEggWorker. Every other kind, including Score and None, returns false.
            if (stage_kind == Data.eStageKind.Drop) return true;
            if (stage_kind == Data.eStageKind.Collection) return true;
            if (stage_kind == Data.eStageKind.Find) return true;
            if (stage_kind == Data.eStageKind.FindIce) return true;
            if (stage_kind == Data.eStageKind.RescueEggWorker) return true;

            return false;
        }

        //--------------------------------------------------------------------------------------------------
        public object Clone()
        {
            // MemberwiseClone is shallow. The clone shares blockDataList and addMaterialCount with
            // this object, so editing the list or array through one shows in the other.
            return MemberwiseClone();
        }

        //--------------------------------------------------------------------------------------------------
        private MyData.Data.eStageKind GetStageKind()
        {
            return GetStageKind(missioinType);
        }

        //--------------------------------------------------------------------------------------------------
        public static MyData.Data.eStageKind GetStageKind(MissionType mission_type)
        {
            // One case per mission kind. Only a value outside the enum reaches None, since NONE
            // equals SCORE and hits the first case.
            switch (mission_type)
            {
                case MissionType.SCORE: return Data.eStageKind.Score;
                case MissionType.DROP: return Data.eStageKind.Drop;
                case MissionType.COLLECTION: return Data.eStageKind.Collection;
                case MissionType.REMOVE_POISON: return Data.eStageKind.RemovePoison;
                case MissionType.FIND: return Data.eStageKind.Find;
                case MissionType.REMOVE_HYPNOSIS: return Data.eStageKind.RemoveHypnosis;
                case MissionType.HIT_BOSS: return Data.eStageKind.HitBoss;
                case MissionType.FIND_ICE: return Data.eStageKind.FindIce;
                case MissionType.RESCUE_EGG_WORKER: return Data.eStageKind.RescueEggWorker;
                case MissionType.REMOVE_HAY: return Data.eStageKind.RemoveHay;
                case MissionType.REMOVE_ICE: return Data.eStageKind.RemoveIce;
                case MissionType.SPREAD_ANTIDOTES: return Data.eStageKind.SpreadAntidotes;
                default: return Data.eStageKind.None;
            }
        }

        //--------------------------------------------------------------------------------------------------
        public static string GetId(MissionType mission_type)
        {
            // Same string as missionId for a mission of this kind.
            return GetStageKind(mission_type).ToString();
        }
    }
}
