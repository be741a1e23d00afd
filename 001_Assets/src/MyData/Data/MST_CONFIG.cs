/*
 * Holds the game's settings table as one record of 41 values. Forty of them are int;
 * everytown_date is the one string. GetInstance gives the loader an empty object, and OnSetData
 * copies every column from the current SQLiteQuery row into the matching property. The long
 * constructor sets the same properties from arguments in the same order. Nothing here converts
 * units, checks ranges or relates one value to another, so each property holds exactly what its
 * column holds.
 */
using System;
using NBase;

namespace MyData.Data
{
    /// <summary>
    /// 마스터 데이터 설정
    /// </summary>
    public class MST_CONFIG : ASingleKeyData
    {
        /// <summary>
        /// Leaves every int at 0 and everytown_date at null until OnSetData runs.
        /// </summary>
        public MST_CONFIG ()
        {}
        /// <summary>
        /// The 41 arguments are positional and all but everytown_date are int, so the compiler
        /// cannot catch two swapped int arguments. The order must match the assignment list below,
        /// which follows the property order.
        /// </summary>
        public MST_CONFIG (
            int id, int ver, int bronze_exp, int silver_exp, int gold_exp, int heart_buy_price,
            int heart_charge_time, int heart_send_cool_time, int heart_ask_cool_time, 
            int msg_friend_time, int msg_reward_time, 
            int max_add_turn, int login_reward,
            int invite_friends, int invite_popup, int invite_popup_cycle, 
            int random_range, int random_friends, int random_renew, int game_friends,
            int free_capsule_time, int invite_cycle, int goods_max_mail,
            int invite_friends_obnenix, int invite_cycle_obnenix, int invite_limit_obnenix,
            int heart_buy_one, int everytown_stage, string everytown_date,
            int boast_limit, int boast_limit_max, int game_friends_obnenix, int withdraw_hour_obnenix, 
            int random_friends_obnenix, int heart_buy_ten,
            int ad_waiting_minute, int ad_times_limit, int smart_balance_initial_hour,
            int bronze_bonus, int silver_bonus, int gold_bonus
        )
        {
            this.id = id;
            this.ver = ver;
            this.bronze_exp = bronze_exp;
            this.silver_exp = silver_exp;
            this.gold_exp = gold_exp;
            this.heart_buy_price = heart_buy_price;
            this.heart_charge_time = heart_charge_time;
            this.heart_send_cool_time = heart_send_cool_time;
            this.heart_ask_cool_time = heart_ask_cool_time;
            this.msg_friend_time = msg_friend_time;
            this.msg_reward_time = msg_reward_time;
            this.max_add_turn = max_add_turn;
            this.login_reward = login_reward;
            this.invite_friends = invite_friends;
            this.invite_popup = invite_popup;
            this.invite_popup_cycle = invite_popup_cycle;
            this.random_range = random_range;
            this.random_friends = random_friends;
            this.random_renew = random_renew;
            this.game_friends = game_friends;
            this.free_capsule_time = free_capsule_time;
            this.invite_cycle = invite_cycle;
            this.goods_max_mail = goods_max_mail;
            this.invite_friends_obnenix = invite_friends_obnenix;
            this.invite_cycle_obnenix = invite_cycle_obnenix;
            this.invite_limit_obnenix = invite_limit_obnenix;
            this.heart_buy_one = heart_buy_one;
            this.everytown_stage = everytown_stage;
            this.everytown_date = everytown_date;
            this.boast_limit = boast_limit;
            this.boast_limit_max = boast_limit_max;
            this.game_friends_obnenix = game_friends_obnenix;
            this.withdraw_hour_obnenix = withdraw_hour_obnenix;
            this.random_friends_obnenix = random_friends_obnenix;
            this.heart_buy_ten = heart_buy_ten;
            this.ad_waiting_minute = ad_waiting_minute;
            this.ad_times_limit = ad_times_limit;
            this.smart_balance_initial_hour = smart_balance_initial_hour;
            this.bronze_bonus = bronze_bonus;
            this.silver_bonus = silver_bonus;
            this.gold_bonus = gold_bonus;
        }
        /// <summary>
        /// The single key of the record, reported by GetKey1Type.
        /// </summary>
        public int id { get; private set; }
        public int ver { get; private set; }
        /// <summary>
        /// bronze, silver and gold each have an _exp value here and a _bonus value further down.
        /// Each is read from its own column, and none is computed from another.
        /// </summary>
        public int bronze_exp { get; private set; }
        public int silver_exp { get; private set; }
        public int gold_exp { get; private set; }
        /// <summary>
        /// The heart values are read as separate columns. heart_buy_one and heart_buy_ten sit
        /// further down and are also independent of heart_buy_price.
        /// </summary>
        public int heart_buy_price { get; private set; }
        public int heart_charge_time { get; private set; }
        public int heart_send_cool_time { get; private set; }
        public int heart_ask_cool_time { get; private set; }
        public int msg_friend_time { get; private set; }
        public int msg_reward_time { get; private set; }
        public int max_add_turn { get; private set; }
        public int login_reward { get; private set; }
        public int invite_friends { get; private set; }
        public int invite_popup { get; private set; }
        public int invite_popup_cycle { get; private set; }
        public int random_range { get; private set; }
        public int random_friends { get; private set; }
        public int random_renew { get; private set; }
        public int game_friends { get; private set; }
        public int free_capsule_time { get; private set; }
        public int invite_cycle { get; private set; }
        public int goods_max_mail { get; private set; }
        /// <summary>
        /// The properties with the _obnenix suffix are separate columns from their unsuffixed
        /// counterparts, such as invite_friends and invite_cycle, and are never copied from them.
        /// </summary>
        public int invite_friends_obnenix { get; private set; }
        public int invite_cycle_obnenix { get; private set; }
        public int invite_limit_obnenix { get; private set; }
        public int heart_buy_one { get; private set; }
        public int everytown_stage { get; private set; }
        /// <summary>
        /// Kept as the raw text of the column. No date parsing happens in this class, so any format
        /// rules belong to the code that reads it.
        /// </summary>
        public string everytown_date { get; private set; }
        /// <summary>
        /// No ordering between boast_limit and boast_limit_max is enforced here; each comes from
        /// its own column.
        /// </summary>
        public int boast_limit { get; private set; }
        public int boast_limit_max { get; private set; }
        public int game_friends_obnenix { get; private set; }
        public int withdraw_hour_obnenix { get; private set; }
        public int random_friends_obnenix { get; private set; }
        public int heart_buy_ten { get; private set; }
        public int ad_waiting_minute { get; private set; }
        public int ad_times_limit { get; private set; }
        public int smart_balance_initial_hour { get; private set; }
        public int bronze_bonus { get; private set; }
        public int silver_bonus { get; private set; }
        public int gold_bonus { get; private set; }


        /// <summary>
        /// Reads columns by exact name, so renaming a column in the table requires the same change
        /// here. Only everytown_date is read with GetString; all other columns go through
        /// GetInteger.
        /// </summary>
        protected override void OnSetData(SQLiteQuery _query)
        {
            id = _query.GetInteger("id");
            ver = _query.GetInteger("ver");
            bronze_exp = _query.GetInteger("bronze_exp");
            silver_exp = _query.GetInteger("silver_exp");
            gold_exp = _query.GetInteger("gold_exp");
            heart_buy_price = _query.GetInteger("heart_buy_price");
            heart_charge_time = _query.GetInteger("heart_charge_time");
            heart_send_cool_time = _query.GetInteger("heart_send_cool_time");
            heart_ask_cool_time = _query.GetInteger("heart_ask_cool_time");
            msg_friend_time = _query.GetInteger("msg_friend_time");
            msg_reward_time = _query.GetInteger("msg_reward_time");
            max_add_turn = _query.GetInteger("max_add_turn");
            login_reward = _query.GetInteger("login_reward");
            invite_friends = _query.GetInteger("invite_friends");
            invite_popup = _query.GetInteger("invite_popup");
            invite_popup_cycle = _query.GetInteger("invite_popup_cycle");
            random_range = _query.GetInteger("random_range");
            random_friends = _query.GetInteger("random_friends");
            random_renew = _query.GetInteger("random_renew");
            game_friends = _query.GetInteger("game_friends");
            free_capsule_time = _query.GetInteger("free_capsule_time");
            invite_cycle = _query.GetInteger("invite_cycle");
            goods_max_mail = _query.GetInteger("goods_max_mail");
            invite_friends_obnenix = _query.GetInteger("invite_friends_obnenix");
            invite_cycle_obnenix = _query.GetInteger("invite_cycle_obnenix");
            invite_limit_obnenix = _query.GetInteger("invite_limit_obnenix");
            heart_buy_one = _query.GetInteger("heart_buy_one");
            everytown_stage = _query.GetInteger("everytown_stage");
            everytown_date = _query.GetString("everytown_date");
            boast_limit = _query.GetInteger("boast_limit");
            boast_limit_max = _query.GetInteger("boast_limit_max");
            game_friends_obnenix = _query.GetInteger("game_friends_obnenix");
            withdraw_hour_obnenix = _query.GetInteger("withdraw_hour_obnenix");
            random_friends_obnenix = _query.GetInteger("random_friends_obnenix");
            heart_buy_ten = _query.GetInteger("heart_buy_ten");
            ad_waiting_minute = _query.GetInteger("ad_waiting_minute");
            ad_times_limit = _query.GetInteger("ad_times_limit");
            smart_balance_initial_hour = _query.GetInteger("smart_balance_initial_hour");
            bronze_bonus = _query.GetInteger("bronze_bonus");
            silver_bonus = _query.GetInteger("silver_bonus");
            gold_bonus = _query.GetInteger("gold_bonus");
		}
		/// <summary>
		/// Returns a fresh, unfilled MST_CONFIG typed as AData, so a caller can create records
		/// without knowing the concrete class.
		/// </summary>
		public static AData GetInstance()
		{
			return new MST_CONFIG();
		}
		/// <summary>
		/// Always int, from the declared type of id.
		/// </summary>
		public override Type GetKey1Type()
		{
			return id.GetType();
		}
	}
}
