/*
 * Shows or hides a loading indicator and holds an optional escape callback. ShowIndicator sets
 * visibility and whether the background texture shows, and hiding also drops the callback through
 * EndIndicator. OnEscapeIndicator does nothing without a callback; with one, it runs it once,
 * clears it and deactivates the object.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uIndicator : MonoBehaviour
    {
        public UILabel _indicatorDescLB;
        public UITexture _indicatorBG;

        public Action _onEscape { get; private set; }
        public void OnEscapeIndicator()
        {
            if (this._onEscape != null)
            {
                this._onEscape();
                _onEscape = null;
                this.gameObject.SetActive(false);
            }
        }

        public bool IsShowIndicator { get; private set; }

        public void ShowIndicator(bool enable, bool isloading = true)
        {
            IsShowIndicator = enable;

            gameObject.SetActive(enable);
            _indicatorBG.enabled = isloading;

            if (!enable)
                EndIndicator();
        }

        /// <summary>
        /// A null or empty id clears the text and also hides the background, overriding the
        /// isloading choice made in ShowIndicator.
        /// </summary>
        public void SetLabel(string strid)
        {
            if (!string.IsNullOrEmpty(strid))
                _indicatorDescLB.text = StringLocalUtil.GetStrTable(strid);
            else
            {
                _indicatorDescLB.text = string.Empty;
                _indicatorBG.enabled = false;
            }
        }
        public void SetEscapeCallback(Action escape)
        {
            _onEscape = escape;
        }

        public void EndIndicator()
        {
            _onEscape = null;
        }
    }
}
