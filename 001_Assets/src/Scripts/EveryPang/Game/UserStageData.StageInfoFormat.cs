/*
 * Holds stage-wide settings on a fixed 10 by 11 grid of 84-unit cells: mission, medal score
 * thresholds, turn limit, initial fill flag, match-block creation, and the spider-web and turret
 * area data. Init resets every one of these except alignToCenter.
 */
using UnityEngine;
using LitJson;
using System;

namespace EveryPang.Game
{
    [Serializable]
    public class StageInfo : ICloneable
    {
        public MissionInfo missionInfo = new MissionInfo();

        const int _xCellCount = 10;
        const int _yCellCount = 11;
        public static int xCellCount{get { return _xCellCount; } }
        public static int yCellCount{get { return _yCellCount; } }
        public const float cellSize = 84f;

        public bool alignToCenter = false;
        public int[] medalScores = new int[3];
        public int turn = 60; // 최대흭수 60회
        public bool startFillBlock = true;

        public CreateMatchBlockInfo createMatchBlockInfo = new CreateMatchBlockInfo();

        public FrontSpiderWebInfo frontSpiderWebInfo = new FrontSpiderWebInfo();

        public DummyTurretInfo dummyTurretInfo = new DummyTurretInfo();

        public StageInfo()
        {
        }

        public void Init()
        {
            medalScores[0] = 0;
            medalScores[1] = 1000;
            medalScores[2] = 2000;

            turn = 60;
            startFillBlock = true;
            
            missionInfo.Init();
            createMatchBlockInfo.Default();
            frontSpiderWebInfo.Init();
            dummyTurretInfo.Init();
        }

        /// <summary>
        /// MemberwiseClone shares medalScores and every nested info object with the original, so
        /// changes made to them through the clone affect both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
