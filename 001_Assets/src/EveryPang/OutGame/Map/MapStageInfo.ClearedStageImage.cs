using UnityEngine;

namespace EveryPang.OutGame
{
    public partial class MapStageInfo
    {
        // 열린 스테이지의 버튼 이미지 : 클리어 등급(0 = 아직 클리어 안 함, 1~3 = 동/은/금)
        void GetClearedStageImage(int _clearGrade, out string _spriteName, out Color _spriteColor)
        {
            switch (_clearGrade)
            {
                case 1:     _spriteName = StageOnImageName_Grade1;          break;
                case 2:     _spriteName = StageOnImageName_Grade2;          break;
                case 3:     _spriteName = StageOnImageName_Grade3;          break;
                default:    _spriteName = StageOnImageName_NotCleared;      break;
            }
            _spriteColor = Color.white;
        }
    }
}
