/*
 * Declares plain data classes with public fields and no behaviour, used as element types by the
 * request and reply classes. fail_remain_mission is the only one serialized outgoing, by
 * cs_game_end_s through LitJson, so its public field names become JSON keys. friend_list,
 * friend_invite_list, village_restore_info, char_piece, get_goods_info, specialprice_buy_info,
 * clear_goods_info, package_remain_time and sb_info appear as array element types in reply
 * classes.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class friend_list
	{
        public int f_uidx;
        public string f_playerid;
        public string f_idpcode;
        public string f_idpid;
        public int heart_time;
        public int heart_demand_time;
        public int stage_max;
        public int char_midx;
        public int char_lv;
        public int stage_acc_gold;
        public string fb_pic_url;
        public string fb_name;
        
    }
	
    public class random_friend_info
	{
        public int stage_max;
        public string f_fb_id;
        public int char_midx;
    }

    public class friend_invite_list
	{
        public string f_fb_id;
        public int invite_time;
    }
	
    public class village_restore_info
	{
        public int chapter;
        public int build_num;
        public int reward_flag;
    }
	
    public class char_piece
	{
        public int char_midx;
        public string piece;
    }
	
    public class tutorial_list
	{
        public int tuto_id;
        public int clear;
    }
	
    public class notice_list
	{
        public int msg_type;
        public string start_day;
        public int start_time;
        public string end_day;
        public int end_time;
        public string image_url;
        public string link_url;
        public int msg_index;
        public string msg_title;
        public string msg;
        public int remain_sec;
    }
	
    /// <summary>
    /// Renaming any field here changes the JSON key that cs_game_end sends.
    /// </summary>
    public class fail_remain_mission
	{
        public int ekind;
        public int remain_cnt;
        public int remain_hp;
    }
	
    /// <summary>
    /// get_goods_info, clear_goods_info and sb_info share the same three int fields but are
    /// separate classes, so one cannot be assigned where another is declared.
    /// </summary>
    public class get_goods_info
	{
        public int goods_type;
        public int goods_price;
        public int goods_vol;
    }
	
    public class specialprice_buy_info
	{
        public int buy_check;
        public int buy;
    }
	
    public class clear_goods_info
	{
        public int goods_type;
        public int goods_price;
        public int goods_vol;
    }
	
    public class package_remain_time
	{
        public int package_id;
        public int remain_time;
    }
	
    public class sb_info
	{
        public int goods_type;
        public int goods_price;
        public int goods_vol;
    }
}
