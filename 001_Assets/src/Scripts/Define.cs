/*
 * Static lookups that turn goods types, item ids, quest state and mail records into sprite names
 * and localized text, plus per-type goods caps. The static constructor builds the cap table once,
 * and IsCheckGoods checks the user's current count plus a change against it. GetQuestDisplayState
 * feeds both the icon and the tag-text helpers. GetMailMessageText resolves a message row,
 * collects up to four parameter strings through GetMailParameterText and formats them into a
 * localized template.
 */
using MyData.Data;
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class Define
    {
        /// <summary>
        /// Goods types missing from this table, such as InfiniteHeart or PackageItem, have no upper
        /// limit in IsCheckGoods.
        /// </summary>
        private static Dictionary<eGoodsType, int> maxGoodsDefineTable;

        static Define()
        {
            Dictionary<eGoodsType, int> dicTemp = new Dictionary<eGoodsType, int>();
            dicTemp.Add(eGoodsType.Ruby, 999999);
            dicTemp.Add(eGoodsType.Gold, 999999);
            // The heart cap comes from the MAX_HEART constant (5). Constants are compiled in, so
            // the value is ready inside the static constructor.
            dicTemp.Add(eGoodsType.Heart, MAX_HEART);
            dicTemp.Add(eGoodsType.CapsuleTicket, 999);
            dicTemp.Add(eGoodsType.CouponNormal, 99);
            dicTemp.Add(eGoodsType.CouponPremium, 99);
            dicTemp.Add(eGoodsType.CouponClassFix, 99);
            dicTemp.Add(eGoodsType.Character, 999);
            dicTemp.Add(eGoodsType.Item, 99);
            maxGoodsDefineTable = dicTemp;
        }


        /// <summary>
        /// 체크할 값을 더하고 최대치 비교
        /// </summary>
        /// <param name="checktype"></param>
        /// <param name="value"></param>
        /// <returns>성공 : true, 실패 : false</returns>
        public static bool IsCheckGoods(eGoodsType checktype, int value)
        {
            // The value may be negative for spending. The check fails if the result drops below
            // zero or exceeds the type's cap. Example: 3 hearts plus 3 is 6, which is over 5, so
            // the result is false; 100 gold minus 150 is -50, which is also false.
            int curValue = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(checktype);
            int npValue = curValue + value;

            if (npValue < 0)
            {
                return false;
            }

            if (maxGoodsDefineTable.ContainsKey(checktype) && maxGoodsDefineTable[checktype] < npValue)
                return false;

            return true;
        }

        #region Goods Define

        public static string GetGoodsSpriteName(GoodsData data)
        {
            // Forwards the record's type, price and volume to the overload below.
            return GetGoodsSpriteName(data.goods_type, data.goods_price, data.goods_vol);
        }
        public static string GetItemSpriteName(int itemmidx)
        {
            // Seven fixed item master ids map to btn_item1 through btn_item7; any other id is
            // logged and returns an empty string.
            if (itemmidx == 110010)
            {
                return "btn_item1";
            }
            else if (itemmidx == 110020)
            {
                return "btn_item2";
            }
            else if (itemmidx == 110030)
            {
                return "btn_item3";
            }
            else if (itemmidx == 120010)
            {
                return "btn_item4";
            }
            else if (itemmidx == 120020)
            {
                return "btn_item5";
            }
            else if (itemmidx == 120030)
            {
                return "btn_item6";
            }
            else if (itemmidx == 120040)
            {
                return "btn_item7";
            }
            else
            {
                Debug.Log("Not Define ItemIDToSPName : " + itemmidx);
            }
            return string.Empty;
        }

        public static string GetProductPrice(mst_product_price data)
        {
            return string.Empty;
        }

        public static string GetGoodsSpriteName(eGoodsType _goodsType, int _goodsPrice, int _goodsVol)
        {
            string result = string.Empty;

            int goodsprice = _goodsPrice;

            switch (_goodsType)
            {
                // For the Item type, the price field holds the item id, and the sprite name comes
                // from StringLocalUtil.
                case eGoodsType.Item:
                    result = StringLocalUtil.ConvertItemIDToSPName(_goodsPrice);
                    break;
                case eGoodsType.Ruby:
                    result = "icon_100_ruby";
                    break;
                case eGoodsType.Gold:
                    result = "icon_100_gold";
                    break;
                case eGoodsType.Heart:
                    result = "icon_100_heart";
                    break;
                case eGoodsType.InfiniteHeart:
                    result = "icon_100_heart_infinity";
                    break;
                case eGoodsType.CouponNormal:
                    result = "icon_ticket_normal";
                    break;
                case eGoodsType.CouponPremium:
                    result = "icon_ticket_premium";
                    break;
                // CouponClassFix, Character and any type not listed return an empty sprite name.
                case eGoodsType.CouponClassFix:
                    break;
                case eGoodsType.Character:
                    break;
                case eGoodsType.PackageItem:
                    result = "img_package_01";
                    break;
                case eGoodsType.SpecialPackage:
                    result = "img_package_02";
                    break;
                case eGoodsType.CharacterPiece:
                    result = "icon_100_puzzle1";
                    break;
                case eGoodsType.CharSpecialPiece:
                    result = "icon_100_puzzle2";
                    break;
                case eGoodsType.CapsuleTicket:
                    result = "icon_ticket_capsule";
                    break;
                
            }

            return result;
        }
        public static string GetGoodsName(eGoodsType _goodsType, int _goodsPrice, int _goodsVol)
        {
            string result = string.Empty;

            int goodsprice = _goodsPrice;

            switch (_goodsType)
            {
                // For piece types the price is a character master id. A positive id builds the key
                // "char_" plus the id (5 gives "char_5") and puts the name into {0} of the
                // "restore_10" template. Zero or less falls back to the type's own name as the
                // key.
                case eGoodsType.CharacterPiece:
                case eGoodsType.CharSpecialPiece:
                    int charMIDX = goodsprice;

                    if (charMIDX > 0)
                    {
                        string charName = string.Empty;

                        charName = StringLocalUtil.GetStrTable("char_" + charMIDX);

                        string pieceRestoreText = StringLocalUtil.GetStrTable("restore_10");

                        result = string.Format(pieceRestoreText, charName);
                    }
                    else
                    {
                        result = StringLocalUtil.GetStrTable(_goodsType.ToString());
                    }
                    break;
                case eGoodsType.CouponClassFix:
                    // Gives the price followed by the type's localized name, with a space between.
                    result = string.Format("{0} {1}", goodsprice, StringLocalUtil.GetStrTable(_goodsType.ToString()));
                    break;
                case eGoodsType.Character:
                    result = StringLocalUtil.GetStrTable(DataManager.Getmst_character(goodsprice).char_name_id);
                    break;
                case eGoodsType.Item:
                    // The name is taken from the first row the item-id lookup returns.
                    result = StringLocalUtil.GetStrTable(DataManager.GetMST_ITEM_id(goodsprice)[0].item_name_id);
                    break;
                case eGoodsType.PackageItem:
                    // Package names use the key "product" plus the price id; special packages use
                    // "package_" plus the price id.
                    string productName = "product" + _goodsPrice;
                    result = StringLocalUtil.GetStrTable(productName);
                    break;
                case eGoodsType.SpecialPackage:
                    string shopConstName = "package_" + _goodsPrice;
                    result = StringLocalUtil.GetStrTable(shopConstName);
                    break;
                default:
                    // Any other type is looked up by the enum member's name.
                    result = StringLocalUtil.GetStrTable(_goodsType.ToString());
                    break;
            }

            return result;
        }


        /// <summary>
        /// Only the two package types are expanded. Each reads the first row of its table for the
        /// price id and describes the item in that row; any other type returns an empty string.
        /// </summary>
        public static string GetUnpackedGoodsDesc(eGoodsType _goodsType, int _goodsPrice)
        {
            string result = string.Empty;

            switch (_goodsType)
            {
                case eGoodsType.PackageItem:
                    mst_product_all prData = DataManager.Getmst_product_all_product_id(_goodsPrice)[0];
                    result = StringLocalUtil.GetGoodsBaseText(prData.item_type, prData.item_price, prData.item_vol);
                    break;
                case eGoodsType.SpecialPackage:
                    mst_package_all spData = DataManager.Getmst_package_all_package_id(_goodsPrice)[0];
                    result = StringLocalUtil.GetGoodsBaseText(spData.item_type, spData.item_price, spData.item_vol);
                    break;
                default:
                    break;
            }
            return result;
        }
        #endregion

        #region Quest Define

        public static string GetQuestGoalDesc(MST_QUEST _questInfo)
        {
            string result = string.Empty;

            string desc = StringLocalUtil.GetStrTable(_questInfo.quest_goal_id);

            // Quest types 8600, 8800 and 8900 return an empty string; every other type returns the
            // localized goal text.
            switch (_questInfo.quest_type)
            {
                case 8600:
                    break;
                case 8800:
                    break;
                case 8900:      //타입별 클리어
                    break;
                default:
                    result = desc;
                    break;
            }
            return result;
        }
        public static string GetQuestGoalIconSpriteName(MST_QUEST _questInfo)
        {
            string result = string.Empty;

            switch (_questInfo.quest_type)
            {
            }
            return result;
        }


        public enum QuestDisplayState
        {
            None,
            New,
            Progress,
            TimeAlmostEnd,
            Complete,
        }
        /// <summary>
        /// Only the Progress and Complete quest states are mapped; every other state gives None.
        /// </summary>
        public static QuestDisplayState GetQuestDisplayState(QuestInfo _questInfo)
        {
            QuestDisplayState displayState = QuestDisplayState.None;

            switch (_questInfo.questState_)
            {
                case ServerDefine.QuestState.Progress:
                    bool isEventOnTime = false;
                    // Event quests count as ending soon when fewer than 3600 seconds remain on the
                    // realtimeSinceStartup clock, which includes quests already past their end. In
                    // that case the state overrides New.
                    if (_questInfo.questType_ == ServerDefine.QuestType.Event)
                    {
                        // 이벤트 만료일
                        float goalTime = _questInfo.endTime_;
                        double leftTime = (_questInfo.endTime_ - Time.realtimeSinceStartup);
                        if (leftTime < 3600)
                        {
                            displayState = QuestDisplayState.TimeAlmostEnd;
                            isEventOnTime = true;
                        }
                    }

                    if (!isEventOnTime)
                    {
                        // The new mark comes from the user's new-quest dictionary, keyed by quest
                        // id.
                        if (UserInfoManager.Instance.UserInfo.questInfo_.DicNewQuestInfo_.ContainsKey(_questInfo.questID_))
                        {
                            displayState = QuestDisplayState.New;
                        }
                        else
                        {
                            displayState = QuestDisplayState.Progress;
                        }
                    }

                    break;
                case ServerDefine.QuestState.Complete:
                    displayState = QuestDisplayState.Complete;
                    break;
            }

            return displayState;
        }
        public static string GetQuestIconStateTagSpriteName(QuestInfo _questInfo)
        {
            string result = string.Empty;
            // The None state leaves the sprite name empty.
            switch (GetQuestDisplayState(_questInfo))
            {
                case QuestDisplayState.New:
                    result = "icon_quest_01";
                    break;
                case QuestDisplayState.Progress:
                    result = "icon_quest_02";
                    break;
                case QuestDisplayState.TimeAlmostEnd:
                    result = "icon_quest_03";
                    break;
                case QuestDisplayState.Complete:
                    result = "icon_quest_04";
                    break;
            }
            return result;
        }
        public static string GetQuestIconStateTagText(QuestInfo _questInfo)
        {
            string result = string.Empty;

            // These tag texts are fixed Korean strings rather than string-table keys; None gives
            // an empty string.
            switch (GetQuestDisplayState(_questInfo))
            {
                case QuestDisplayState.New:
                    result = "신규";
                    break;
                case QuestDisplayState.Progress:
                    result = "진행";
                    break;
                case QuestDisplayState.TimeAlmostEnd:
                    result = "마감임박!!";
                    break;
                case QuestDisplayState.Complete:
                    result = "완료";
                    break;
            }
            return result;
        }
        #endregion


        public const string csMailAdress_ = "csMailAdress";
        public const string alternativeQuestNPCNameStringID_ = "quest_npc";

        /// <summary>
        /// This value also serves as the heart cap in the goods cap table.
        /// </summary>
        public const int MAX_HEART = 5;

        public const string GooglePlayMarketURL = "market://details?id=com.evlevo.ES";
        public const string AppStoreMarketURL = "itms-apps://itunes.apple.com/app/APP_STORE_ID";


        #region Mail Define
        public static string GetMailMessageText(mail_box_info _mailInfo)
        {
            // msg_idx serves both as the row id for the message table and, as a string, as the
            // string-table key of the template.
            int messageIndex = _mailInfo.msg_idx;
            MyData.Data.Description_Mail messageRow = null;
            try
            {
                messageRow = DataManager.GetDescription_Mail(messageIndex);
            }
            catch (System.Exception)
            {
                // If the row lookup throws, the raw message index is returned as the text.
                return messageIndex.ToString();
            }

            List<string> paramList = new List<string>();
            // Parameters are appended in order, and any set to None is skipped. A gap therefore
            // shifts later values down: if parameter1 is None and parameter2 is set, the value for
            // parameter2 fills {0}.
            if (messageRow.parameter1 != eMailMsgParameter.None)
            {
                paramList.Add(GetMailParameterText(_mailInfo, messageRow.parameter1));
            }
            if (messageRow.parameter2 != eMailMsgParameter.None)
            {
                paramList.Add(GetMailParameterText(_mailInfo, messageRow.parameter2));
            }
            if (messageRow.parameter3 != eMailMsgParameter.None)
            {
                paramList.Add(GetMailParameterText(_mailInfo, messageRow.parameter3));
            }
            if (messageRow.parameter4 != eMailMsgParameter.None)
            {
                paramList.Add(GetMailParameterText(_mailInfo, messageRow.parameter4));
            }

            string resultString = string.Empty;
            // The parameter count picks the matching Format call. Two parameters fill {0} and {1},
            // and no parameters still go through Format, so doubled braces in the template are
            // unescaped.
            switch (paramList.Count)
            {
                case 0:
                    resultString = string.Format(StringLocalUtil.GetStrTable(messageIndex.ToString()));
                    break;
                case 1:
                    resultString = string.Format(StringLocalUtil.GetStrTable(messageIndex.ToString()), paramList[0]);
                    break;
                case 2:
                    resultString = string.Format(StringLocalUtil.GetStrTable(messageIndex.ToString()), paramList[0], paramList[1]);
                    break;
                case 3:
                    resultString = string.Format(StringLocalUtil.GetStrTable(messageIndex.ToString()), paramList[0], paramList[1], paramList[2]);
                    break;
                case 4:
                    resultString = string.Format(StringLocalUtil.GetStrTable(messageIndex.ToString()), paramList[0], paramList[1], paramList[2], paramList[3]);
                    break;
            }

            return resultString;
        }

        /// <summary>
        /// Maps each parameter kind to a field of the mail record, casting the stored goods_type
        /// integer to eGoodsType. An unlisted kind returns an empty string.
        /// </summary>
        private static string GetMailParameterText(mail_box_info _mailInfo, eMailMsgParameter _paramType)
        {
            string resultString = string.Empty;

            switch (_paramType)
            {
                case eMailMsgParameter.NickName:
                    resultString = _mailInfo.nick;
                    break;
                case eMailMsgParameter.Goods:
                    resultString = StringLocalUtil.GetGoodsBaseText((MyData.Data.eGoodsType)_mailInfo.goods_type, _mailInfo.goods_price, _mailInfo.goods_vol);
                    break;
                case eMailMsgParameter.GoodsVolume:
                    resultString = _mailInfo.goods_vol.ToString();
                    break;
                case eMailMsgParameter.UnpackedItem:
                    resultString = GetUnpackedGoodsDesc((MyData.Data.eGoodsType)_mailInfo.goods_type, _mailInfo.goods_price);
                    break;
                case eMailMsgParameter.GoodsName:
                    resultString = GetGoodsName((MyData.Data.eGoodsType)_mailInfo.goods_type, _mailInfo.goods_price, _mailInfo.goods_vol);
                    break;
                case eMailMsgParameter.MsgValue:
                    resultString = _mailInfo.msg;
                    break;
            }

            return resultString;
        }
        #endregion
    }
}
