using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 타이틀 문자열 (StreamingAssets 의 string 번들, 한 줄에 "키\t문자열")
    /// DB 가 열리기 전(타이틀, 패치 팝업)에 쓴다.
    /// </summary>
    public class String_Table : Singleton<String_Table>
    {
        private readonly Dictionary<string, string> table_ = new Dictionary<string, string>();

        protected override void Init()
        {
        }

        public string MakeStringTableName(int _languageID)
        {
            return "string_table_" + DeviceInfoManager.Instance.SearchLanguageIDToCode(_languageID).ToUpper();
        }

        public void SetData(TextAsset _textAsset)
        {
            table_.Clear();

            StringReader reader = new StringReader(_textAsset.text);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    table_[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                }
            }
        }

        public bool TryGetString(string _key, out string _value)
        {
            return table_.TryGetValue(_key, out _value);
        }
    }
}
