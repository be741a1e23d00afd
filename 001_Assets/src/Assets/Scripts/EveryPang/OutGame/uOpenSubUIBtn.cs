/*
 * A button that opens an out-game sub UI on click. Awake always adds OnClickUIButton to the
 * UIEventTrigger's onClick. The handler maps uiTypeNameToOpen_ to eOutGameSubUIType and passes it
 * to OutGameUIManager.OpenSubUI with no option.
 */
using System;
using UnityEngine;

namespace EveryPang.OutGame
{
    [RequireComponent(typeof(UIEventTrigger))]
    public class uOpenSubUIBtn : MonoBehaviour
    {
        private UIEventTrigger eventTrigger_;
        [SerializeField]
        private string uiTypeNameToOpen_ = string.Empty;

        #region Unity Event
        void Awake()
        {
            eventTrigger_ = GetComponent<UIEventTrigger>();
            eventTrigger_.onClick.Add(new EventDelegate(this.OnClickUIButton));
        }
        #endregion

        #region MyMethod
        private void OnClickUIButton()
        {
            // Enum.IsDefined is case-sensitive and needs the exact member name; anything else is
            // only logged and nothing opens.
            if (Enum.IsDefined(typeof(eOutGameSubUIType), uiTypeNameToOpen_) == false)
            {
                Debug.Log(string.Format("uOpenSubUIBtn:OnClickUIButton() - can't find Ui Type:\"{0}\"", uiTypeNameToOpen_));
                return;
            }

            var uiType = (eOutGameSubUIType)Enum.Parse(typeof(eOutGameSubUIType), uiTypeNameToOpen_);
            OutGameUIManager.Instance.OpenSubUI(uiType, null);
        }
        #endregion
    }
}
