using UnityEngine;

namespace EveryPang.OutGame
{
    public class muIngameLoading : uOutGameMainUIBase
    {
        public override eOutGameMainUIType GetUIType()
        {
            return eOutGameMainUIType.MU_IngameLoading;
        }

        public override void OnBeforeOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnBeforeOpened(_optionBase);

			SoundManager.Instance.StopBgm();
            SoundManager.Instance.StopFXAll();
		}

        /// <summary>
        /// The callback runs at fade-in, not at open, so in-game work starts only once the screen
        /// is covered.
        /// </summary>
        public override void OnFadeIn(OutGameUIOptionBase _optionBase = null)
        {
            base.OnFadeIn(_optionBase);

            // The option must be an IngameLoadingOpenOption or null. Any other subtype makes this
            // cast throw.
            var option = (IngameLoadingOpenOption)_optionBase;
            if ( option != null )
            {
                // 턴온 UI를 검정색으로 가렸으니, 이제 인게임 계산을 수행할 때
                option.onOpened_?.Invoke();
            }
        }
    }

    public class IngameLoadingOpenOption : OutGameUIOptionBase
    {
        // 턴온 UI && Fade Black이 완료 &  본 UI가 오픈되었을 때, 수행할 콜백
        public System.Action onOpened_;
    }
}
