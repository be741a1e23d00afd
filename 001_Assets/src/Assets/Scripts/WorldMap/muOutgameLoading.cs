/*
 * Loading screen main UI. Before it opens it stops the BGM and all sound effects, and after
 * fade-in it invokes the onOpened_ callback from an OutgameLoadingOpenOption, so the caller's work
 * starts once the screen is shown.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
   // 로비 최초진입 시 로딩화면 표시를 위한 main UI.
    public class muOutgameLoading : uOutGameMainUIBase
    {  
        public override eOutGameMainUIType GetUIType() { return eOutGameMainUIType.MU_OutgameLoading; }

        public override void OnBeforeOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnBeforeOpened(_optionBase);
            Debug.Log("muOutgameLoading-OnBeforeOpened()");

            SoundManager.Instance.StopBgm(); //bgm 정지
            SoundManager.Instance.StopFXAll(); //효과음 전체 정지
        }

        public override void OnFadeIn(OutGameUIOptionBase _optionBase = null)
        {
            base.OnFadeIn(_optionBase);
            
            Debug.Log("muOutgameLoading-OnFadeIn()");

            // A null option or another option type casts to null, and the callback is skipped.
            OutgameLoadingOpenOption option = _optionBase as OutgameLoadingOpenOption;
            if (option != null && option.onOpened_ != null )
            {
                option.onOpened_();
            }
        }
    }
} // namespace EveryPang.OutGame
