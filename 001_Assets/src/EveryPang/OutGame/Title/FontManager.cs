using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 언어별 글꼴 (Resources/Font/Font_(언어코드))
    /// </summary>
    public class FontManager : Singleton<FontManager>
    {
        public string languageCode_ { get; private set; }
        public Font font_ { get; private set; }

        protected override void Init()
        {
        }

        public void ChangeFont(string _languageCode)
        {
            languageCode_ = _languageCode;
            font_ = Resources.Load<Font>("Font/Font_" + _languageCode);
            Debug.Log("ChangeFont : " + _languageCode);
        }
    }
}
