/*
 * Each time the object is enabled, writes the localized string for stringTableKey_ into the
 * UILabel that Awake cached. When bold is set, NGUI's [B] tag goes in front of the string.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uFixedStringTableText : MonoBehaviour
    {
        [SerializeField]
        private string stringTableKey_ = string.Empty;
        [SerializeField]
        private bool bold = false;

        private UILabel label_;

        private void Awake()
        {
            label_ = GetComponent<UILabel>();
        }

        private void OnEnable()
        {
            string text = string.Empty;
            if(bold)
            {
                text = "[B]";
            }
            text += StringLocalUtil.GetStrTable(stringTableKey_);
            label_.text = text;
        }
    }
}
