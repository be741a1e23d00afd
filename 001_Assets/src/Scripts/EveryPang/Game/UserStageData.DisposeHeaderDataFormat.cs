using UnityEngine;
using System.IO;
using LitJson;
/**
 * @brief 스테이지 배치 데이터 파일의 버전 관리 시스템
 */
namespace EveryPang.Game
{
    public class StageDataFileHeader
    {
        public string headerType = "SDFH";
        public int version = 4; // Stage Dispose Data File Header 버전
        public int creatorId = 0; // 파일을 생성한 사람 ID

        public StageDataFileHeader()
        {
        }

        /// <summary>
        /// creatorId is read from the StageTool_CreateId preference only here; the constructor
        /// leaves it 0.
        /// </summary>
        public void Init()
        {
            creatorId = PlayerPrefs.GetInt("StageTool_CreateId", 0);
        }
    }
}
