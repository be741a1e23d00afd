/*
 * A button that opens an out-game main UI when clicked. Awake registers OnClickUIButton on the
 * UIEventTrigger. The click parses uiTypeNameToOpen_ into eOutGameMainUIType and asks
 * OutGameUIManager to open it with no option.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

namespace EveryPang.OutGame
{
    [RequireComponent(typeof(UIButtonScale))]
    [RequireComponent(typeof(UIEventTrigger))]
    public class uOpenMainUIBtn : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        UIEventTrigger eventTrigger_;
        [SerializeField]
        private string uiTypeNameToOpen_ = string.Empty;

        #region Unity Event
        void Awake()
        {
            // Registration happens only while the serialized trigger reference is still empty; an
            // object saved with the field already filled gets no listener from here.
            if (eventTrigger_ == null)
            {
                eventTrigger_ = GetComponent<UIEventTrigger>();
                eventTrigger_.onClick.Add(new EventDelegate(this.OnClickUIButton));
            }
        }
        #endregion

        #region MyMethod
        void OnClickUIButton()
        {
            if (Enum.IsDefined(typeof(eOutGameMainUIType), uiTypeNameToOpen_) == false)
            {
                Debug.Log(string.Format("uOpenMainUIBtn:OnClickUIButton() - can't find Ui Type:[{0}]", uiTypeNameToOpen_));
                return;
            }

            var uiType = (eOutGameMainUIType)Enum.Parse(typeof(eOutGameMainUIType), uiTypeNameToOpen_);
            OutGameUIManager.Instance.OpenMainUI(uiType, null);
        }
        #endregion
    }
}
