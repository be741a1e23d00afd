/*
 * Turns stage clears, village building restores and character counts into platform achievements.
 * InitTableData splits the achievement table into three lookups by kind: kind 1 is keyed by
 * chapter, kind 2 by chapter*10 plus building number, and kind 3 by character count. Each public
 * method builds the same kind of key from game state and, on a hit, passes the row's google_ID to
 * PlatformManager.CompleatAchevement.
 */
namespace EveryPang.OutGame
{
    using EveryPang.ObnenixPlatform;
    using MyData.Data;
    using System.Collections.Generic;
    using UnityEngine;

    public class AchievementManager : Singleton<AchievementManager>
    {
        private Dictionary<int, achievement> chapterDataTable = new Dictionary<int, achievement>();
        private Dictionary<int, achievement> buildingDataTable = new Dictionary<int, achievement>();
        private Dictionary<int, achievement> characterDataTable = new Dictionary<int, achievement>();

        protected override void Init()
        {
            InitTableData();
        }

        /// <summary>
        /// Rows whose google_ID is "0" are skipped. For a repeated key the first row wins and later
        /// rows are only logged. An unknown kind is reported through WWWRequest.Requestcheck_d
        /// instead of being stored.
        /// </summary>
        private void InitTableData()
        {
            chapterDataTable.Clear();
            buildingDataTable.Clear();
            characterDataTable.Clear();
            achievement[] achievements = DataManager.Getachievements();
            for (int i = 0; i < achievements.Length; i++)
            {
                if (achievements[i].google_ID == "0") continue;

                if (achievements[i].kind == 1)
                {
                    if (!chapterDataTable.ContainsKey(achievements[i].goal_val1))
                    {
                        chapterDataTable.Add(achievements[i].goal_val1, achievements[i]);
                    }
                    else
                    {
                        Debug.Log("Kind 1 Duplicate Table Info : " + achievements[i].goal_val1);
                    }
                }
                else if (achievements[i].kind == 2)
                {
                    // Example: goal_val1 3 and goal_val2 2 give key 32, which matches
                    // BuildingAchievement's chapter*10+build_num. Keys stay distinct only while
                    // the second value is 0 to 9.
                    int key = achievements[i].goal_val1 * 10 + achievements[i].goal_val2;
                    if (!buildingDataTable.ContainsKey(key))
                    {
                        buildingDataTable.Add(key, achievements[i]);
                    }
                    else
                    {
                        Debug.Log("Kind 1 Duplicate Table Info : " + achievements[i].goal_val1);
                    }
                }
                else if (achievements[i].kind == 3)
                {
                    if (!characterDataTable.ContainsKey(achievements[i].goal_val1))
                    {
                        characterDataTable.Add(achievements[i].goal_val1, achievements[i]);
                    }
                    else
                    {
                        Debug.Log("Kind 1 Duplicate Table Info : " + achievements[i].goal_val1);
                    }
                }
                else
                {
                    WWWRequest.Requestcheck_d("Achievement Table Data Kind Not Define : " + achievements[i].kind);
                }
            }
        }


        /// <summary>
        /// Looks up the chapter of the given stage and of the stage before it; when the two differ,
        /// the earlier stage's chapter counts as finished. Example: stage 21 in chapter 2 following
        /// stage 20 in chapter 1 completes the chapter 1 achievement. Both lookups must return at
        /// least one row, because the first element is read directly.
        /// </summary>
        public void ChapterAchievement(int stageindex)
        {
            int selectChapter = DataManager.Getmst_stage_stage_index(stageindex)[0].chapter_index;
            int nextChapter = DataManager.Getmst_stage_stage_index(stageindex - 1)[0].chapter_index;

            if (nextChapter != selectChapter)
            {
                if (chapterDataTable.ContainsKey(nextChapter))
                {
                    Singleton<PlatformManager>.Instance.CompleatAchevement(chapterDataTable[nextChapter].google_ID);
                }
            }
        }
        public void BuildingAchievement(MyData.Data.mst_village_restore tabledata)
        {
            Debug.Log("BuildingAchievement : " + tabledata.id);
            Debug.Log("BuildingAchievement reward_flag : " + UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo(tabledata.id).reward_flag);
            // The achievement is sent only when the restore entry's reward_flag equals 2; any
            // other value leaves it unsent.
            if (UserInfoManager.Instance.UserInfo.villageRestoreInfo_.GetTotalVillageRestoreInfo(tabledata.id).reward_flag == 2)
            {
                int key = tabledata.chapter * 10 + tabledata.build_num;
                Debug.Log("Building Compleagte : " + key);
                if (buildingDataTable.ContainsKey(key))
                {
                    Singleton<PlatformManager>.Instance.CompleatAchevement(buildingDataTable[key].google_ID);
                }
            }
        }
        public void CharacterAchievement()
        {
            int count = UserInfoManager.Instance.UserInfo.characterInfo.characterInfos.Count;
            Debug.Log("Have Count : " + count);
            // Keyed by the exact number of owned characters, so an achievement fires only on a
            // call made while the count equals its goal_val1.
            if (characterDataTable.ContainsKey(count))
            {
                Singleton<PlatformManager>.Instance.CompleatAchevement(characterDataTable[count].google_ID);
            }
        }
    }
}
