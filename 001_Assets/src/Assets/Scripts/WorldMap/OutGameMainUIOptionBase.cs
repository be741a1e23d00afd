using UnityEngine;

namespace EveryPang.OutGame
{
   //로비에서 열린 하위 UI의 정보를 OnBeforeOpen 단계에서 넘겨 상태를 초기화하는데 사용하는 옵션.
    public class MainMenuOpenOption : OutGameUIOptionBase
    {
        public bool ignoreHudTween_; //HUD,하단UI를 비활성화 해야 하는지 여부
        public eOutGameSubUIType reservedSubUI_;
        public OutGameUIOptionBase openOption_;
    }
} // namespace EveryPang.OutGame
