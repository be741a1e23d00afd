// Stand-in for the game server's user records (in memory): what one account holds.
using System;
using System.Collections.Generic;

namespace EveryPang.GameServer
{
    /// <summary>eGoodsType numbers as the client sends and reads them.</summary>
    public static class GoodsType
    {
        public const int Cash = 1, Ruby = 2, Gold = 3, Heart = 4, InfiniteHeart = 5, CapsuleTicket = 6,
            CouponNormal = 7, CouponPremium = 8, CouponClassFix = 9, Character = 10, Item = 11, Exp = 12,
            PackageItem = 13, CharacterPiece = 14, CharSpecialPiece = 15, SpecialPackage = 16;
    }

    public class Character
    {
        public int CharIdx, CharMidx, Lv = 1, Exp;
        /// <summary>When the harvest skill (skill1) is ready again; MinValue = no harvest skill.</summary>
        public DateTime SkillReadyAt = DateTime.MinValue;
    }

    public class StageRecord
    {
        public int Score, Grade, Fails, Clears;
    }

    public class Quest
    {
        public int Id, Kind, GroupKind, QuestType, State, Progress;
        public DateTime EndAt = DateTime.MaxValue;
    }

    public class Mail
    {
        public int Seq, Tab, MsgIdx, GoodsType, GoodsPrice, GoodsVol, FromUid;
        public string Nick = string.Empty, PicUrl = string.Empty, Msg = string.Empty;
        public DateTime EndAt = DateTime.MaxValue;
        /// <summary>Already handed out by cs_push_gift / cs_mailbox_info.</summary>
        public bool Seen;
    }

    public class Notice
    {
        /// <summary>1 info, 2/3 quit (maintenance / forced update), 4/5 store link; 10 and up: image notices (10 hot time, 20-25 special price).</summary>
        public int MsgType, MsgIndex;
        public DateTime Start = DateTime.MinValue, End = DateTime.MaxValue;
        public string Title = string.Empty, Msg = string.Empty, ImageUrl = string.Empty, LinkUrl = string.Empty;
    }

    public class UserState
    {
        public int Uid, Ukey;
        public string PlayerId = string.Empty, IdpId = string.Empty, IdpCode = string.Empty, Nick = string.Empty, PicUrl = string.Empty;
        public string FbId = string.Empty, GgId = string.Empty, AppleId = string.Empty, DevId = string.Empty;
        public bool FirstLogin = true;
        /// <summary>0 normal, 2 withdrawal pending until WithdrawAt, 3 withdrawn.</summary>
        public int IdpStatus;
        public DateTime WithdrawAt = DateTime.MaxValue;

        // goods
        public int Gold, Ruby, Heart = 5, TicketNormal, TicketPremium, TicketCapsule;
        public Dictionary<int, int> OtherGoods = new Dictionary<int, int>();
        public DateTime HeartRefillAt = DateTime.MaxValue;
        public DateTime UnlimitedHeartUntil = DateTime.MinValue;
        public DateTime FreeCapsuleAt = DateTime.MinValue;

        // characters, pieces, items
        public int CharIdx, NextCharIdx = 1;
        public Dictionary<int, Character> Characters = new Dictionary<int, Character>();
        /// <summary>char_midx -> piece flags ('1' found, '0' missing).</summary>
        public Dictionary<int, string> Pieces = new Dictionary<int, string>();
        public Dictionary<int, int> Items = new Dictionary<int, int>();

        // stages
        public int StageMax = 1, StageCur;
        public Dictionary<int, StageRecord> Stages = new Dictionary<int, StageRecord>();
        public string StartKey = string.Empty;
        public int StartStage = -1, StartSpecialDrop, ContinueCount;
        public HashSet<int> VillageRewarded = new HashSet<int>();

        // quests, tutorial
        public Dictionary<int, Quest> Quests = new Dictionary<int, Quest>();
        public HashSet<int> QuestsDone = new HashSet<int>();
        public Dictionary<int, int> Tutorials = new Dictionary<int, int>();

        // mail, events
        public List<Mail> Mails = new List<Mail>();
        public int NextMailSeq = 1;
        public HashSet<string> OnceRewards = new HashSet<string>();
        public int AttendanceEvent, AttendanceDay;
        public DateTime AttendanceDate = DateTime.MinValue, DailyDate = DateTime.MinValue;

        // settings
        public int Music = 1, Sound = 1, Lang = 2, Push = 1, ObnenixAlert, RandomFriend = 1, Review;

        // shop
        public Dictionary<string, int> Payloads = new Dictionary<string, int>();
        public HashSet<string> Orders = new HashSet<string>();
        public HashSet<int> Bought = new HashSet<int>();
        public HashSet<int> BoughtSpecial = new HashSet<int>();
        public int Purchases;
        /// <summary>monthly product_id -> first day of the pass; days already delivered.</summary>
        public Dictionary<int, DateTime> MonthlyStart = new Dictionary<int, DateTime>();
        public Dictionary<int, int> MonthlyDelivered = new Dictionary<int, int>();
        public List<string> BuyErrors = new List<string>();
        public int AdCount;
        public DateTime AdNextAt = DateTime.MinValue, AdDay = DateTime.MinValue;

        // friends
        public HashSet<int> Friends = new HashSet<int>();
        public Dictionary<int, DateTime> HeartSentAt = new Dictionary<int, DateTime>();
        public Dictionary<int, DateTime> HeartAskedAt = new Dictionary<int, DateTime>();
        public List<KeyValuePair<string, DateTime>> Invites = new List<KeyValuePair<string, DateTime>>();
        public Dictionary<int, DateTime> InviteRewards = new Dictionary<int, DateTime>();
        public int ObnenixInvites;

        /// <summary>cs_check_h reports (anti-cheat).</summary>
        public List<string> HackReports = new List<string>();

        public int GetGoods(int type)
        {
            switch (type)
            {
                case GoodsType.Gold: return Gold;
                case GoodsType.Ruby: return Ruby;
                case GoodsType.Heart: return Heart;
                case GoodsType.CapsuleTicket: return TicketCapsule;
                case GoodsType.CouponNormal: return TicketNormal;
                case GoodsType.CouponPremium: return TicketPremium;
            }
            int v;
            return OtherGoods.TryGetValue(type, out v) ? v : 0;
        }

        public void SetGoods(int type, int value)
        {
            switch (type)
            {
                case GoodsType.Gold: Gold = value; return;
                case GoodsType.Ruby: Ruby = value; return;
                case GoodsType.Heart: Heart = value; return;
                case GoodsType.CapsuleTicket: TicketCapsule = value; return;
                case GoodsType.CouponNormal: TicketNormal = value; return;
                case GoodsType.CouponPremium: TicketPremium = value; return;
            }
            OtherGoods[type] = value;
        }

        public int ItemCount(int midx)
        {
            int v;
            return Items.TryGetValue(midx, out v) ? v : 0;
        }

        public Character FindMidx(int midx)
        {
            foreach (var c in Characters.Values)
                if (c.CharMidx == midx)
                    return c;
            return null;
        }
    }
}
