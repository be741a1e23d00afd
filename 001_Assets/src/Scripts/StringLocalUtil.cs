using System.Collections.Generic;
using MyData;
using MyData.Data;
using UnityEngine;

namespace EveryPang.OutGame
{
    /// <summary>
    /// 문자열 테이블과 표시용 문자열
    /// DB 가 열리기 전에는 타이틀 문자열(String_Table), 열린 뒤에는 DB 의 string_table_(언어) 를 쓴다.
    /// </summary>
    public static class StringLocalUtil
    {
        private static readonly Dictionary<string, string> stringTable_ = new Dictionary<string, string>();

        public static string Version { get { return "1.0"; } }
        public static string ServerPatchVersion { get; set; } = "18";
        public static string JenkinsVersion { get; set; } = string.Empty;
        public static string ViewVersion { get { return Version + "." + ServerPatchVersion; } }

        /// <summary>
        /// 설정 언어의 string_table_(언어) 를 DB 에서 읽는다
        /// </summary>
        public static void InitStringTable()
        {
            string code = UserInfoManager.Instance.UserInfo.settingInfo_.languageCode_.ToUpper();
            System.Type tableType = System.Type.GetType("MyData.Data.string_table_" + code);
            System.Reflection.PropertyInfo idProperty = tableType.GetProperty("id");
            System.Reflection.PropertyInfo textProperty = tableType.GetProperty(code.ToLower());

            stringTable_.Clear();
            foreach (AData data in DataManager.GetDatas("string_table_" + code, () => (AData)System.Activator.CreateInstance(tableType)))
            {
                stringTable_[(string)idProperty.GetValue(data)] = (string)textProperty.GetValue(data);
            }
        }

        public static string GetStrTable(string _key)
        {
            string value;
            if (_key != null && (stringTable_.TryGetValue(_key, out value) || String_Table.Instance.TryGetString(_key, out value)))
            {
                return value;
            }
            return _key;
        }

        public static string ProcotolError(int _error)
        {
            return GetStrTable(_error.ToString());
        }

        #region 캐릭터
        public static string MIDXToName(int _charMIDX)
        {
            return GetStrTable(DataManager.Getmst_character(_charMIDX).char_name_id);
        }

        public static string LevelToString(int _level)
        {
            return string.Format(GetStrTable("lv_format"), _level);
        }

        public static string LevelNMaxToString(int _level, int _maxLevel)
        {
            return string.Format(GetStrTable("lv_max_format"), _level, _maxLevel);
        }

        public static string MaxLevelToString(int _maxLevel)
        {
            return string.Format(GetStrTable("lv_max_only_format"), _maxLevel);
        }

        public static string CountNMaxToString(int _count, int _max)
        {
            return string.Format("{0}/{1}", _count, _max);
        }

        public static string PercentToString(int _percent)
        {
            return string.Format("{0}%", _percent);
        }

        public static string BouusTitle { get { return GetStrTable("char_bonus_title"); } }

        /// <summary>
        /// 점수 보너스 (기본 + 레벨당 증가)
        /// </summary>
        public static string BonusInfo(mst_character _table, char_info _info)
        {
            int level = _info == null ? 1 : _info.lv;
            float percent = _table.bonus_percent + _table.lv_up_add_percent * (level - 1);
            return string.Format(GetStrTable("char_bonus_desc"), percent);
        }

        /// <summary>
        /// 첫 번째 스킬 설명 (확률, 시간은 레벨당 증가)
        /// </summary>
        public static string SkillInfo(mst_character _table, char_info _info = null)
        {
            mst_character_skill skill = DataManager.Getmst_character_skill(_table.skill1_id);
            if (skill == null)
            {
                return string.Empty;
            }

            int level = _info == null ? 1 : _info.lv;
            float percent = skill.percent + _table.lv_up_add_skill_percent * (level - 1);
            int time = skill.item_time + _table.lv_up_add_skilltime * (level - 1);
            return string.Format(GetStrTable(skill.skill_name_id), percent, time, skill.value);
        }
        #endregion

        #region 재화
        public static string ConvertItemIDToSPName(int _itemID)
        {
            return Define.GetItemSpriteName(_itemID);
        }

        public static string ConvertRubyIconSPName(int _index)
        {
            return string.Format("icon_ruby_{0:00}", _index);
        }

        public static string GetGoodsBaseText(eGoodsType _goodsType, int _goodsPrice, int _goodsVol)
        {
            return string.Format("{0} x{1}", Define.GetGoodsName(_goodsType, _goodsPrice, _goodsVol), _goodsVol.ToString("N0"));
        }

        /// <summary>
        /// 획득 팝업 설명 (우편이면 우편 메시지)
        /// </summary>
        public static string GoodsGetDescString(GoodsData _goodsData, mail_box_info _mailInfo = null)
        {
            if (_mailInfo != null)
            {
                return Define.GetMailMessageText(_mailInfo);
            }
            return string.Format(GetStrTable("goods_get_desc"), GetGoodsBaseText(_goodsData.goods_type, _goodsData.goods_price, _goodsData.goods_vol));
        }

        /// <summary>
        /// 남은 시간 "n일 00:00:00"
        /// </summary>
        public static string PackageLimitTIme(int _second)
        {
            int day = _second / 86400;
            string time = SaveLocalUtil.SecondToTimeStr(_second % 86400);
            return day > 0 ? string.Format(GetStrTable("day"), day) + " " + time : time;
        }
        #endregion
    }
}
