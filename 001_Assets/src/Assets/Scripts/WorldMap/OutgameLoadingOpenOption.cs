using UnityEngine;
using System;

namespace EveryPang.OutGame
{
    //로딩화면에 진입하거나 로딩화면에서 할 액션이 콜백으로 전달되는 옵션.
    public class OutgameLoadingOpenOption : OutGameUIOptionBase{
        /// <summary>
        /// Called from muOutgameLoading.OnFadeIn. Null is allowed and skipped.
        /// </summary>
        public Action onOpened_;
    }
} // namespace EveryPang.OutGame  
