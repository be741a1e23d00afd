using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using EveryPang.Common;
using EveryPang.ObnenixPlatform;


namespace EveryPang.OutGame
{
    /// <summary>
    /// Static request helpers. Each method builds one packet for a server label, attaches the
    /// caller's DelegateSet, and hands the packet to WWWManager's queue with 15.0f and a repeat
    /// count. When uinfo is null, the packet is built from UserInfoManager.Instance. A few requests
    /// take no user info at all, and a few overloads let the caller choose the repeat count instead
    /// of 2.
    /// </summary>
    public class WWWRequest
    {
        /// <summary>
        /// CS 레이블 : check_d
        /// uri : /check_d/
        /// HTTP Method : POST
        /// 안부확인 패킷
        /// 코드 전송 => 네트워크 상태 확인용
        /// </summary>
        public static void Requestcheck_d(string _code, IUserInfo uinfo = null, System.Action end = null)
        {
            // The player id is sent only while logged in through the IDP; otherwise the field goes
            // out as an empty string.
            string idpid = PlatformManager.Instance.IsIDPLogin ? PlatformManager.Instance.PlayerID : string.Empty;

            // With a callback, the request goes through WWWManager's queue so that end can be run.
            // Without one, the packet is sent directly and nothing is called back.
            if (end != null)
            {
                // The same end callback is set for completion and for error, so the caller hears
                // once whichever way the request ends but cannot tell success from failure.
                var del_data = DelegateSet<cs_check_d_c>.None;

                del_data.SetCompleteDel(end);
                del_data.SetErrorDel(end);

                // For this report, check is always 0 and the cached device id is sent as the uuid.
                // The player id is empty unless the user is logged in through the IDP.
                Requestcheck_d(del_data, _code, DeviceInfoManager.Instance.cachedDeviceId, 0, idpid);
            }
            else
            {
                // If no user info is given, the global UserInfoManager instance supplies it.
                IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

                // This branch sends the same fields as the queued branch but skips the queue, so
                // the 15.0f argument and the repeat count used by every queued request do not
                // apply here.
                cs_check_d_packet packet = new cs_check_d_packet(U, _code, DeviceInfoManager.Instance.cachedDeviceId, 0, idpid);

                // The WWW returned by GetWWW is dropped, so nothing in this branch observes or
                // reports the outcome.
                packet.GetWWW();
            }
        }

        /// <summary>
        /// CS 레이블 : check_e
        /// uri : /check_e/
        /// HTTP Method : POST
        /// 각 끊어진 부분 확인용 write/loadqeury/inicis_buy
        /// </summary>
        public static void Requestcheck_e(FTEType _code, IUserInfo uinfo = null, System.Action end = null)
        {
            // Max is not sent as a step. Its text goes out through check_d instead, so the server
            // gets the code "Not Define Code : Max" with check 0 rather than a check_e carrying
            // check 14.
            if (_code == FTEType.Max)
            {
                // Both the user info and the callback are passed as null, so this report takes the
                // direct, unqueued branch of Requestcheck_d and is built from
                // UserInfoManager.Instance.
                Requestcheck_d("Not Define Code : " + _code, null, null);
                return;
            }

            // The member's number becomes the check field. For example, Patch_Start gives 8,
            // Server_Login_Start gives 10 and Stage1_Clear gives 12.
            int check = (int)_code;

            // If no user info is given, the global UserInfoManager instance is used for the
            // packet.
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            string idpid = PlatformManager.Instance.IsIDPLogin ? PlatformManager.Instance.PlayerID : string.Empty;


            // The code field is the member's name from ToString. Renaming a member changes the
            // text sent even when its number stays the same.
            cs_check_e_packet packet = new cs_check_e_packet(U, _code.ToString(), DeviceInfoManager.Instance.cachedDeviceId, check, idpid);

            // GetWWW is called directly rather than through WWWManager's queue. No DelegateSet is
            // attached, and no result is handed back to the caller of Requestcheck_e.
            var www = packet.GetWWW();
            var WWWData = Encoding.UTF8.GetString(packet.MakeWWWForm().data);
            var show = string.Format("{0}?{1}", www.url, WWWData);

        }

        /// <summary>
        /// Coroutine that starts a packet's request and waits for it. end runs once the request has
        /// finished, whether it failed or not, and only after that is the result logged. url is
        /// used only in the log text.
        /// </summary>
        static IEnumerator WWWEndCheck(Packet packet, string url, System.Action end = null)
        {
            var www = packet.GetWWW();

            // Yielding a WWW from a Unity coroutine resumes only after the download has finished
            // or failed.
            yield return www;



            // Because end runs before the log lines, an exception thrown by the callback stops the
            // coroutine before the result is logged.
            if (end != null)
                end();

            // A non-empty error wins. The "_ End" line is logged only when there was no error and
            // isDone is set.
            if (!string.IsNullOrEmpty(www.error))
                Debug.Log(url + " : " + www.error);
            else if (www.isDone)
                Debug.Log(url + " _ End");



        }

        /// <summary>
        /// CS 레이블 : game_end
        /// uri : /game_end/
        /// HTTP Method : POST
        /// 게임 끝
        /// </summary>
        /// <param name='_stage_idx'>
        /// _stage_idx : 스테이지 키
        /// </param>
        /// <param name='_start_key'>
        /// _start_key : 게임시작 키
        /// </param>
        /// <param name='_clear_flag'>
        /// _clear_flag : 클리어 여부(성공 : 0 , 실패 : 1)
        /// </param>
        /// <param name='_score'>
        /// _score : 스코어
        /// </param>
        /// <param name='_grade'>
        /// _grade : 별갯수 a????\b???
        /// </param>
        /// <param name='_quest_block_info'>
        /// _quest_block_info : 특수블럭정보 a????\b???
        /// </param>
        /// <param name='_special_char_drop'>
        /// _special_char_drop : 보너스 캐릭터 획득 수
        /// </param>
        /// <param name='_remain_turn'>
        /// _remain_turn : 남은 수
        /// </param>
        /// <param name='_fail_remain_mission'>
        /// _fail_remain_mission : 미션한것(실패시에만 계산됨) a????\b???
        /// </param>
        public static void Requestgame_end(DelegateSet<cs_game_end_c> deldata, int _stage_idx, string _start_key, int _clear_flag, int _score, int _grade, quest_block_info[] _quest_block_info, int _special_char_drop, int _remain_turn, fail_remain_mission[] _fail_remain_mission, int repeatcount, IUserInfo uinfo = null)
        {

            // Falls back to the global user info when uinfo is null, like every user-bound request
            // here.
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Arguments reach the packet by position. _stage_idx, _clear_flag, _score, _grade,
            // _special_char_drop and _remain_turn are all ints, so swapping two of them compiles
            // and sends wrong fields.
            cs_game_end_packet packet = new cs_game_end_packet(U, _stage_idx, _start_key, _clear_flag, _score, _grade, _quest_block_info, _special_char_drop, _remain_turn, _fail_remain_mission);

            // The delegates are attached before the packet is queued, so they are already in place
            // whenever the queue picks the packet up.
            packet.SetDelegateSet(deldata);
            // This overload passes the caller's repeatcount, whereas the game_end overload without
            // it always passes 2.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, repeatcount);
        }

        /// <summary>
        /// CS 레이블 : game_consecutively
        /// uri : /game_consecutively/
        /// HTTP Method : POST
        /// 연속이벤트
        /// </summary>
        /// <param name='_stage_idx'>
        /// _stage_idx : 스테이지 키 게임중(스테이지 시작과 끝직전 - 코드 문의) => 시도카운트 증가처리 확인용으로 시도 카운트가 증가되지 않았으면 보내지 않음.)
        /// </param>
        /// <param name='_start_key'>
        /// _start_key : 스테이지 시작 키 게임 종료시 키)
        /// </param>
        /// <param name='_add_turn'>
        /// _add_turn : 총 사용 턴수 게임중(스테이지 시작과 끝직전 - 코드 문의) => 시도카운트 증가처리 확인용으로 시도 카운트가 증가되지 않았으면 보내지 않음.)
        /// </param>
        public static void Requestgame_consecutively(
            DelegateSet<cs_game_consecutively_c> deldata,
            int _stage_idx,
            string _start_key,
            int _add_turn,
            int repeatcount,
            IUserInfo uinfo = null)
        {

            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _stage_idx and _add_turn are both ints. Keep them in the order the packet
            // constructor expects, because a swap still compiles.
            cs_game_consecutively_packet packet = new cs_game_consecutively_packet(U, _stage_idx, _start_key, _add_turn);

            packet.SetDelegateSet(deldata);
            // Apart from the caller-chosen repeat count, this matches the game_consecutively
            // overload that always passes 2.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, repeatcount);
        }

        /// <summary>
        /// CS 레이블 : game_use_item
        /// uri : /game_use_item/
        /// HTTP Method : POST
        /// 아이템 추가 패킷
        /// </summary>
        /// <param name='_item_info'>
        /// _item_info : 아이템 정보 --> 아이템 인덱스,수량 a????\b???
        /// </param>
        public static void Requestgame_use_item(
            DelegateSet<cs_game_use_item_c> deldata,
            item_info[] _item_info, int repeatcount, IUserInfo uinfo = null)
        {

            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_game_use_item_packet packet = new cs_game_use_item_packet(U, _item_info);

            packet.SetDelegateSet(deldata);
            // The repeat count comes from the caller here. The game_use_item overload without
            // repeatcount always uses 2.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, repeatcount);
        }

        /// <summary>
        /// CS 레이블 : item_buy
        /// uri : /item_buy/
        /// HTTP Method : POST
        /// </summary>
        /// <param name='_shop_idx'>
        /// _shop_idx : 상점 상품아이디(shopid)
        /// </param>
        public static void Requestitem_buy(DelegateSet<cs_item_buy_c> deldata,
            int _shop_idx, int repeatcount, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_item_buy_packet packet = new cs_item_buy_packet(U, _shop_idx);

            packet.SetDelegateSet(deldata);
            // The caller sets the repeat count for item_buy through this overload. The other
            // item_buy overload fixes it at 2.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, repeatcount);
        }

        /// <summary>
        /// CS 레이블 : account_info
        /// uri : /account_info/
        /// HTTP Method : POST
        /// 재화 정보
        /// </summary>
        public static void Requestaccount_info(DelegateSet<cs_account_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_account_info_packet packet = new cs_account_info_packet(U);

            packet.SetDelegateSet(deldata);
            // account_info always passes a repeat count of 2, and no overload here lets the caller
            // change it.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : ad_reward
        /// uri : /ad_reward/
        /// HTTP Method : POST
        /// 광고 패킷
        /// </summary>
        public static void Requestad_reward(DelegateSet<cs_ad_reward_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_ad_reward_packet packet = new cs_ad_reward_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : apple_is
        /// uri : /apple_is/
        /// HTTP Method : POST
        /// 애플 연동 계정여부
        /// </summary>
        /// <param name='_apple_id'>
        /// _apple_id : apple_id(ios_id로 서버에서는 리턴이 넘어옴)
        /// </param>
        public static void Requestapple_is(DelegateSet<cs_apple_is_c> deldata, string _apple_id)
        {

            // This packet is built without user info. It neither reads UserInfoManager nor accepts
            // a uinfo to use instead.
            cs_apple_is_packet packet = new cs_apple_is_packet(_apple_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : apple_link_state
        /// uri : /apple_link_state/
        /// HTTP Method : POST
        /// 애플 연동 상태
        /// </summary>
        /// <param name='_apple_id'>
        /// _apple_id : apple_id(ios_id로 서버에서는 리턴이 넘어옴)
        /// </param>
        public static void Requestapple_link_state(DelegateSet<cs_apple_link_state_c> deldata, string _apple_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Unlike apple_is, the link-state request is built with user info and follows the
            // uinfo fallback.
            cs_apple_link_state_packet packet = new cs_apple_link_state_packet(U, _apple_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : apple_login
        /// uri : /apple_login/
        /// HTTP Method : POST
        /// 애플 로그인
        /// </summary>
        /// <param name='_apple_id'>
        /// _apple_id : apple_id(ios_id로 서버에서는 리턴이 넘어옴)
        /// </param>
        public static void Requestapple_login(DelegateSet<cs_apple_login_c> deldata, string _apple_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_apple_login_packet packet = new cs_apple_login_packet(U, _apple_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : apple_logout
        /// uri : /apple_logout/
        /// HTTP Method : POST
        /// 애플 연동 해제
        /// </summary>
        public static void Requestapple_logout(DelegateSet<cs_apple_logout_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_apple_logout_packet packet = new cs_apple_logout_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : attendance_event_info
        /// uri : /attendance_event_info/
        /// HTTP Method : POST
        /// 매일 출석체크 정보
        /// </summary>
        public static void Requestattendance_event_info(DelegateSet<cs_attendance_event_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_attendance_event_info_packet packet = new cs_attendance_event_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : buy_error
        /// uri : /buy_error/
        /// HTTP Method : POST
        /// 구매 에러코드
        /// </summary>
        /// <param name='_product_id'>
        /// _product_id : 구매하려는 상품ID
        /// </param>
        /// <param name='_error_num'>
        /// _error_num : 에러내용 (자세한 내용은 공통에 있음)
        /// </param>
        public static void Requestbuy_error(DelegateSet<cs_buy_error_c> deldata, int _product_id, int _error_num, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _product_id and _error_num are both ints, so the compiler does not check their
            // order.
            cs_buy_error_packet packet = new cs_buy_error_packet(U, _product_id, _error_num);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : buy_monthly
        /// uri : /buy_monthly/
        /// HTTP Method : POST
        /// 월정액 결제
        /// </summary>
        /// <param name='_product_code'>
        /// _product_code : 상품코드 productid
        /// </param>
        /// <param name='_product_id'>
        /// _product_id : 구매하는 상품의 ID shopid
        /// </param>
        /// <param name='_developerpayload'>
        /// _developerpayload : developerpayload(서버에서 리턴 받은 페이로드와 동일한값)
        /// </param>
        /// <param name='_purchase_token'>
        /// _purchase_token : 결제 토큰 값 Unity PurchaseEventArgs orderId
        /// </param>
        /// <param name='_purchase_time'>
        /// _purchase_time : 결제 시간값 utc
        /// </param>
        /// <param name='_receipt'>
        /// _receipt : 결제 영수증 Anystore 영수증 값
        /// </param>
        /// <param name='_game_in'>
        /// _game_in : 구매하려는 상품에서 제공하는 인게임 상품(예 : 36루비상품 >> 36) 코드시트 참조
        /// </param>
        /// <param name='_order_id'>
        /// _order_id :
        ///  정기결제(구독) 상품에만 해당 됩니다.
        /// GPA로 시작하는 구글 결제 주문번호.
        /// 부정 구매 방지용으로 반드시 보내주세요.
        /// </param>
        /// <param name='_zat'>
        /// _zat :
        /// 정기결제(구독) 상품에만 해당됩니다.
        /// 만료 처리에 사용합니다.
        /// 서버에 따로 퍼블리셔가 있는 경우에만 보내주세요.
        /// 퍼블리셔에서 만료 체크를 하는경우에만 보내주시면 됩니다.
        /// 만약 파라미터 만료체크 없이 결제가 진행된 경우에는
        /// 만료 인증을 다시 요청해야 되오니 참조 바랍니다.
        /// 무료 체험 상품등록 시 정기결제(구독)으로 꼭 선택후 등록해 주세요.
        /// 위 방법으로 등록하면 해당 파라미터 값이 internal_product_id
        /// 값으로 변경 됩니다.
        /// </param>
        public static void Requestbuy_monthly(DelegateSet<cs_buy_monthly_c> deldata, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, int _game_in, string _order_id, string _zat, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _product_code, _product_id, _purchase_time and _game_in are all ints, and the
            // payload, token, receipt, order id and zat are all strings. The compiler cannot catch
            // a reordering mistake, which would send values under the wrong fields.
            cs_buy_monthly_packet packet = new cs_buy_monthly_packet(U, _product_code, _product_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _game_in, _order_id, _zat);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : buy_ruby
        /// uri : /buy_ruby/
        /// HTTP Method : POST
        /// 루비 구매
        /// </summary>
        /// <param name='_product_code'>
        /// _product_code : 상품코드 productid
        /// </param>
        /// <param name='_product_id'>
        /// _product_id : 구매하는 상품의 ID shopid
        /// </param>
        /// <param name='_developerpayload'>
        /// _developerpayload : developerpayload(서버에서 리턴 받은 페이로드와 동일한값)
        /// </param>
        /// <param name='_purchase_token'>
        /// _purchase_token : 결제 토큰 값 Unity PurchaseEventArgs orderId
        /// </param>
        /// <param name='_purchase_time'>
        /// _purchase_time : 결제 시간값 utc
        /// </param>
        /// <param name='_receipt'>
        /// _receipt : 결제 영수증 Anystore 영수증 값
        /// </param>
        /// <param name='_game_in'>
        /// _game_in : 구매하려는 상품에서 제공하는 인게임 상품(예 : 36루비상품 >> 36) 코드시트 참조
        /// </param>
        /// <param name='_order_id'>
        /// _order_id :
        ///  정기결제(구독) 상품에만 해당 됩니다.
        /// GPA로 시작하는 구글 결제 주문번호.
        /// 부정 구매 방지용으로 반드시 보내주세요.
        /// </param>
        /// <param name='_zat'>
        /// _zat :
        /// 정기결제(구독) 상품에만 해당됩니다.
        /// 만료 처리에 사용합니다.
        /// 서버에 따로 퍼블리셔가 있는 경우에만 보내주세요.
        /// 퍼블리셔에서 만료 체크를 하는경우에만 보내주시면 됩니다.
        /// 만약 파라미터 만료체크 없이 결제가 진행된 경우에는
        /// 만료 인증을 다시 요청해야 되오니 참조 바랍니다.
        /// 무료 체험 상품등록 시 정기결제(구독)으로 꼭 선택후 등록해 주세요.
        /// 위 방법으로 등록하면 해당 파라미터 값이 internal_product_id
        /// 값으로 변경 됩니다.
        /// </param>
        public static void Requestbuy_ruby(DelegateSet<cs_buy_ruby_c> deldata, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, int _game_in, string _order_id, string _zat, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Same argument list and order as buy_monthly. The two differ only in the packet and
            // response types, so a change to one list usually belongs in the other.
            cs_buy_ruby_packet packet = new cs_buy_ruby_packet(U, _product_code, _product_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _game_in, _order_id, _zat);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_change
        /// uri : /char_change/
        /// HTTP Method : POST
        /// 캐릭터 교체
        /// </summary>
        /// <param name='_char_idx'>
        /// _char_idx : (교체할 캐릭의 char_midx 값)
        /// </param>
        public static void Requestchar_change(DelegateSet<cs_char_change_c> deldata, int _char_idx, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_char_change_packet packet = new cs_char_change_packet(U, _char_idx);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_gacha
        /// uri : /char_gacha/
        /// HTTP Method : POST
        /// char_oid가 있으면 char_oid 전송 그렇지 않으면 char_idx 전송
        /// </summary>
        /// <param name='_box_id'>
        /// _box_id : 캐릭터가챠 소환함의 상자아이디
        /// </param>
        public static void Requestchar_gacha(DelegateSet<cs_char_gacha_c> deldata, int _box_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_char_gacha_packet packet = new cs_char_gacha_packet(U, _box_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_info
        /// uri : /char_info/
        /// HTTP Method : POST
        /// 유저 캐릭터 정보
        /// </summary>
        public static void Requestchar_info(DelegateSet<cs_char_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_char_info_packet packet = new cs_char_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_piece_info
        /// uri : /char_piece_info/
        /// HTTP Method : POST
        /// 캐릭터 조각 정보 (슈퍼루비용)
        /// </summary>
        public static void Requestchar_piece_info(DelegateSet<cs_char_piece_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_char_piece_info_packet packet = new cs_char_piece_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_random
        /// uri : /char_random/
        /// HTTP Method : POST
        /// 캐릭터 뽑기
        /// </summary>
        /// <param name='_randombox_id'>
        /// _randombox_id : 뽑기박스 key(char_lest_box_code)
        /// </param>
        public static void Requestchar_random(DelegateSet<cs_char_random_c> deldata, int _randombox_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_char_random_packet packet = new cs_char_random_packet(U, _randombox_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_select
        /// uri : /char_select/
        /// HTTP Method : POST
        /// 일반 캐릭터중에 선택하여 사용 / 유저 캐릭터 정보, 스킬레벨 정보 있음.
        /// </summary>
        /// <param name='_char_midx'>
        /// _char_midx : 캐릭터 마스터 인덱스
        /// </param>
        public static void Requestchar_select(DelegateSet<cs_char_select_c> deldata, int _char_midx, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_char_select_packet packet = new cs_char_select_packet(U, _char_midx);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_skill_get
        /// uri : /char_skill_get/
        /// HTTP Method : POST
        /// 유저 캐릭 스킬 정보(개별 스킬등급)
        /// </summary>
        /// <param name='_char_idx'>
        /// _char_idx : 캐릭터 고유 인덱스(char_uidx)
        /// </param>
        public static void Requestchar_skill_get(DelegateSet<cs_char_skill_get_c> deldata, int _char_idx, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_char_skill_get_packet packet = new cs_char_skill_get_packet(U, _char_idx);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : char_ticket
        /// uri : /char_ticket/
        /// HTTP Method : POST
        /// 캐릭터 뽑기권으로 뽑기
        /// </summary>
        /// <param name='_type'>
        /// _type : 일반캐릭0 / 슈퍼캐릭1
        /// </param>
        public static void Requestchar_ticket(DelegateSet<cs_char_ticket_c> deldata, int _type, IUserInfo uinfo = null){
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _type is sent as given, with no check of its range here.
            cs_char_ticket_packet packet = new cs_char_ticket_packet(U,_type);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : check_d
        /// uri : /check_d/
        /// HTTP Method : POST
        /// 안부확인 패킷
        /// 코드 전송 => 네트워크 상태 확인용
        /// </summary>
        /// <param name='_code'>
        /// _code : 에러 코드(status)
        /// </param>
        /// <param name='_uuid'>
        /// _uuid : 디바이스 고유값
        /// </param>
        /// <param name='_check'>
        /// _check : 이벤트 이름 (0)
        /// </param>
        /// <param name='_playerid'>
        /// _playerid : 카카오 계정 아이디
        /// </param>
        public static void Requestcheck_d(DelegateSet<cs_check_d_c> deldata, string _code, string _uuid, int _check, string _playerid, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_check_d_packet packet = new cs_check_d_packet(U, _code, _uuid, _check, _playerid);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : check_e
        /// uri : /check_e/
        /// HTTP Method : POST
        /// 각 끊어진 부분 확인용 write/loadqeury/inicis_buy
        /// </summary>
        /// <param name='_code'>
        /// _code : 에러 코드(status)
        /// </param>
        /// <param name='_uuid'>
        /// _uuid : 디바이스 고유값
        /// </param>
        /// <param name='_check'>
        /// _check : 체크용 0 - 치트체크 , 1 - 매슬로방식 / 2 - FTE
        /// </param>
        /// <param name='_playerid'>
        /// _playerid : 카카오 계정 아이디
        /// </param>
        public static void Requestcheck_e(DelegateSet<cs_check_e_c> deldata, string _code, string _uuid, int _check, string _playerid, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_check_e_packet packet = new cs_check_e_packet(U, _code, _uuid, _check, _playerid);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : check_h
        /// uri : /check_h/
        /// HTTP Method : POST
        /// 설정(푸시메세지)처리
        /// </summary>
        /// <param name='_code'>
        /// _code : 설정 그룹코드(건강/SNS/동네/정천/배너/게임) 참조
        /// </param>
        public static void Requestcheck_h(DelegateSet<cs_check_h_c> deldata, string _code, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_check_h_packet packet = new cs_check_h_packet(U, _code);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : daily_attendance
        /// uri : /daily_attendance/
        /// HTTP Method : POST
        /// 매일 출석체크
        /// </summary>
        public static void Requestdaily_attendance(DelegateSet<cs_daily_attendance_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_daily_attendance_packet packet = new cs_daily_attendance_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : enter
        /// uri : /enter/
        /// HTTP Method : POST
        /// 입장
        /// </summary>
        /// <param name='_push'>
        /// _push : 푸시 등록 아이디(push 없으면 nopush 요청)
        /// </param>
        /// <param name='_c_ver'>
        /// _c_ver : CS 버전
        /// </param>
        /// <param name='_os'>
        /// _os : Unity의 RuntimePlatform (Android : 11, iOS : 8)
        /// </param>
        /// <param name='_nation'>
        /// _nation : 국가 코드
        /// </param>
        /// <param name='_utc'>
        /// _utc : utc
        /// </param>
        /// <param name='_os_info'>
        /// _os_info : SystemInfo.operatingSystem
        /// </param>
        /// <param name='_dev_info'>
        /// _dev_info : SystemInfo.deviceModel
        /// </param>
        /// <param name='_dev_id'>
        /// _dev_id : DeviceUUID
        /// </param>
        public static void Requestenter(DelegateSet<cs_enter_c> deldata, string _push, string _c_ver, int _os, string _nation, int _utc, string _os_info, string _dev_info, string _dev_id)
        {

            // enter takes no user info. The packet is built only from the given push id, client
            // version, os, nation, utc and device fields.
            cs_enter_packet packet = new cs_enter_packet(_push, _c_ver, _os, _nation, _utc, _os_info, _dev_info, _dev_id);


            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : etc_info
        /// uri : /etc_info/
        /// HTTP Method : POST
        /// 설정 아이콘 , 홈(다이아이콘) , 친구초대 , 이용약관 , 도움말 , 상점(크리스탈,코인,하트,시간아이템,크로스프로모션) , 소환식,스테이지,타이틀,겟데이타
        /// </summary>
        public static void Requestetc_info(DelegateSet<cs_etc_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_etc_info_packet packet = new cs_etc_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : facebook_is
        /// uri : /facebook_is/
        /// HTTP Method : POST
        /// 페이스북 연동 계정여부
        /// </summary>
        /// <param name='_fb_id'>
        /// _fb_id : 페이스북 아이디
        /// </param>
        public static void Requestfacebook_is(DelegateSet<cs_facebook_is_c> deldata, string _fb_id)
        {

            // Like apple_is, this check sends only the given id and no user info.
            cs_facebook_is_packet packet = new cs_facebook_is_packet(_fb_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : facebook_link_state
        /// uri : /facebook_link_state/
        /// HTTP Method : POST
        /// 페이스북 연동 상태
        /// </summary>
        /// <param name='_fb_id'>
        /// _fb_id : 페이스북 아이디
        /// </param>
        public static void Requestfacebook_link_state(DelegateSet<cs_facebook_link_state_c> deldata, string _fb_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Unlike facebook_is, this request carries user info as well as the facebook id.
            cs_facebook_link_state_packet packet = new cs_facebook_link_state_packet(U, _fb_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : facebook_login
        /// uri : /facebook_login/
        /// HTTP Method : POST
        /// 패이스북 로그인
        /// </summary>
        /// <param name='_fb_id'>
        /// _fb_id : 페이스북 아이디
        /// </param>
        /// <param name='_fb_pic_url'>
        /// _fb_pic_url : 페이스북 사진 url
        /// </param>
        /// <param name='_fb_name'>
        /// _fb_name : 페이스북 이름
        /// </param>
        public static void Requestfacebook_login(DelegateSet<cs_facebook_login_c> deldata, string _fb_id, string _fb_pic_url, string _fb_name, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_facebook_login_packet packet = new cs_facebook_login_packet(U, _fb_id, _fb_pic_url, _fb_name);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : facebook_logout
        /// uri : /facebook_logout/
        /// HTTP Method : POST
        /// 페이스북 연동 해제
        /// </summary>
        public static void Requestfacebook_logout(DelegateSet<cs_facebook_logout_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_facebook_logout_packet packet = new cs_facebook_logout_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_add
        /// uri : /friend_add/
        /// HTTP Method : POST
        /// 친구 추가 (player_id, 페이스북 id)
        /// </summary>
        /// <param name='_playerid'>
        /// _playerid : 친구 카카오 아이디(페이스북이면 fb_id로 들어옴)
        /// </param>
        /// <param name='isFacebook'>
        /// isFacebook : true(facebook 친구 추가), false(obnenix 추가)
        /// </param>
        public static void Requestfriend_add(DelegateSet<cs_friend_add_c> deldata, string[] _playerid, bool isFacebook, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // isFacebook is passed through as given, and every id in _playerid goes into the same
            // single packet.
            cs_friend_add_packet packet = new cs_friend_add_packet(U, _playerid, isFacebook);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_char
        /// uri : /friend_char/
        /// HTTP Method : POST
        /// 친구 캐릭터 정보(친구코드로 요청 => 친구목록에 정보가 담겨져있으면 보내지 않음)
        /// </summary>
        /// <param name='_f_uidx'>
        /// _f_uidx : 친구 유저코드
        /// </param>
        public static void Requestfriend_char(DelegateSet<cs_friend_char_c> deldata, int _f_uidx, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_friend_char_packet packet = new cs_friend_char_packet(U, _f_uidx);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_del
        /// uri : /friend_del/
        /// HTTP Method : POST
        /// 친구 삭제
        /// </summary>
        /// <param name='_playerid'>
        /// _playerid : 친구 카카오 계정 아이디(페이스북이면 fb_id로 들어옴)
        /// </param>
        /// <param name='isFacebook'>
        /// isFacebook : true(facebook 친구 삭제), false(obnenix 삭제)
        /// </param>
        public static void Requestfriend_del(DelegateSet<cs_friend_del_c> deldata, string[] _playerid, bool isFacebook, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // isFacebook is passed through unchanged, and every id in the array is removed through
            // one request.
            cs_friend_del_packet packet = new cs_friend_del_packet(U, _playerid, isFacebook);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_heart
        /// uri : /friend_heart/
        /// HTTP Method : POST
        /// 친구 하트 처리(수신)
        /// </summary>
        /// <param name='_friend_id'>
        /// _friend_id : 전체 수신 처리
        /// </param>
        public static void Requestfriend_heart(DelegateSet<cs_friend_heart_c> deldata, int[] _friend_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // The whole id array goes into one packet, so one request covers every listed friend.
            cs_friend_heart_packet packet = new cs_friend_heart_packet(U, _friend_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_heart_demand
        /// uri : /friend_heart_demand/
        /// HTTP Method : POST
        /// 친구 하트 보내기
        /// </summary>
        /// <param name='_friend_id'>
        /// _friend_id : nvalue 친구 고유 인덱스
        /// </param>
        public static void Requestfriend_heart_demand(DelegateSet<cs_friend_heart_demand_c> deldata, int[] _friend_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // All the ids in _friend_id are sent together in one request, not one request per
            // friend.
            cs_friend_heart_demand_packet packet = new cs_friend_heart_demand_packet(U, _friend_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_invite_add
        /// uri : /friend_invite_add/
        /// HTTP Method : POST
        /// 초대 친구 추가
        /// </summary>
        /// <param name='_friend'>
        /// _friend : nvalue 친구 정보( "카카오 아이디" ) 친구정보는 "idpid": "카카오 아이디" (카카오)
        /// </param>
        public static void Requestfriend_invite_add(DelegateSet<cs_friend_invite_add_c> deldata, string[] _friend, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Every entry of _friend is sent together in this one packet.
            cs_friend_invite_add_packet packet = new cs_friend_invite_add_packet(U, _friend);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_invite_obnenix
        /// uri : /friend_invite_obnenix/
        /// HTTP Method : POST
        /// 카카오톡 초대 보상
        /// </summary>
        /// <param name='_invite_count'>
        /// _invite_count : 초대한 인원수
        /// </param>
        public static void Requestfriend_invite_obnenix(DelegateSet<cs_friend_invite_obnenix_c> deldata, int _invite_count, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_friend_invite_obnenix_packet packet = new cs_friend_invite_obnenix_packet(U, _invite_count);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_invite_list
        /// uri : /friend_invite_list/
        /// HTTP Method : POST
        /// 초대한 친구정보 반환
        /// </summary>
        public static void Requestfriend_invite_list(DelegateSet<cs_friend_invite_list_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_friend_invite_list_packet packet = new cs_friend_invite_list_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_invite_reward
        /// uri : /friend_invite_reward/
        /// HTTP Method : POST
        /// 초대자 보상 및 피초대자 보상
        /// </summary>
        /// <param name='_order'>
        /// _order : iref key -1이면 초대자 보상
        /// </param>
        public static void Requestfriend_invite_reward(DelegateSet<cs_friend_invite_reward_c> deldata, int _order, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _order is sent as given, and no value is checked or mapped here.
            cs_friend_invite_reward_packet packet = new cs_friend_invite_reward_packet(U, _order);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_invite_reward_info
        /// uri : /friend_invite_reward_info/
        /// HTTP Method : POST
        /// 초대자 보상 및 피초대자 보상 정보
        /// </summary>
        public static void Requestfriend_invite_reward_info(DelegateSet<cs_friend_invite_reward_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_friend_invite_reward_info_packet packet = new cs_friend_invite_reward_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : friend_list
        /// uri : /friend_list/
        /// HTTP Method : POST
        /// 친구 목록
        /// </summary>
        public static void Requestfriend_list(DelegateSet<cs_friend_list_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_friend_list_packet packet = new cs_friend_list_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : game_consecutively
        /// uri : /game_consecutively/
        /// HTTP Method : POST
        /// 연속이벤트
        /// </summary>
        /// <param name='_stage_idx'>
        /// _stage_idx : 스테이지 키 게임중(스테이지 시작과 끝직전 - 코드 문의) => 시도카운트 증가처리 확인용으로 시도 카운트가 증가되지 않았으면 보내지 않음.)
        /// </param>
        /// <param name='_start_key'>
        /// _start_key : 스테이지 시작 키 게임 종료시 키)
        /// </param>
        /// <param name='_add_turn'>
        /// _add_turn : 총 사용 턴수 게임중(스테이지 시작과 끝직전 - 코드 문의) => 시도카운트 증가처리 확인용으로 시도 카운트가 증가되지 않았으면 보내지 않음.)
        /// </param>
        public static void Requestgame_consecutively(
            DelegateSet<cs_game_consecutively_c> deldata,
            int _stage_idx,
            string _start_key,
            int _add_turn, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_game_consecutively_packet packet = new cs_game_consecutively_packet(U, _stage_idx, _start_key, _add_turn);

            packet.SetDelegateSet(deldata);
            // A fixed repeat count of 2. The game_consecutively overload with repeatcount is the
            // one to use for anything else.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : game_end
        /// uri : /game_end/
        /// HTTP Method : POST
        /// 게임 끝
        /// </summary>
        /// <param name='_stage_idx'>
        /// _stage_idx : 스테이지 키
        /// </param>
        /// <param name='_start_key'>
        /// _start_key : 게임시작 키
        /// </param>
        /// <param name='_clear_flag'>
        /// _clear_flag : 클리어 여부(성공 : 0 , 실패 : 1)
        /// </param>
        /// <param name='_score'>
        /// _score : 스코어
        /// </param>
        /// <param name='_grade'>
        /// _grade : 별갯수 a????\b???
        /// </param>
        /// <param name='_quest_block_info'>
        /// _quest_block_info : 특수블럭정보 a????\b???
        /// </param>
        /// <param name='_special_char_drop'>
        /// _special_char_drop : 보너스 캐릭터 획득 수
        /// </param>
        /// <param name='_remain_turn'>
        /// _remain_turn : 남은 수
        /// </param>
        /// <param name='_fail_remain_mission'>
        /// _fail_remain_mission : 미션한것(실패시에만 계산됨) a????\b???
        /// </param>
        public static void Requestgame_end(
            DelegateSet<cs_game_end_c> deldata, int _stage_idx, string _start_key, int _clear_flag, int _score, int _grade, quest_block_info[] _quest_block_info,
            int _special_char_drop, int _remain_turn, fail_remain_mission[] _fail_remain_mission, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_game_end_packet packet = new cs_game_end_packet(U, _stage_idx, _start_key, _clear_flag, _score, _grade, _quest_block_info,
                _special_char_drop, _remain_turn, _fail_remain_mission);

            packet.SetDelegateSet(deldata);
            // A fixed repeat count of 2. Callers that need a different count use the game_end
            // overload that takes repeatcount.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : game_start
        /// uri : /game_start/
        /// HTTP Method : POST
        /// 게임 시작
        /// </summary>
        /// <param name='_stage_idx'>
        /// _stage_idx : 스테이지 키
        /// </param>
        /// <param name='_item_info'>
        /// _item_info : 아이템 정보 --> 아이템 인덱스,수량, [2:시작알 변형 , 4:시작알 보호 , 5:시작알 선물]  a????\b???
        /// </param>
        public static void Requestgame_start(DelegateSet<cs_game_start_c> deldata,
            int _stage_idx, item_info[] _item_info, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_game_start_packet packet = new cs_game_start_packet(U, _stage_idx, _item_info);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : game_use_item
        /// uri : /game_use_item/
        /// HTTP Method : POST
        /// 아이템 추가 패킷
        /// </summary>
        /// <param name='_item_info'>
        /// _item_info : 아이템 정보 --> 아이템 인덱스,수량 a????\b???
        /// </param>
        public static void Requestgame_use_item(
            DelegateSet<cs_game_use_item_c> deldata,
            item_info[] _item_info, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_game_use_item_packet packet = new cs_game_use_item_packet(U, _item_info);

            packet.SetDelegateSet(deldata);
            // The fixed-count variant of game_use_item. The same packet is built as in the
            // repeatcount overload.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : google_is
        /// uri : /google_is/
        /// HTTP Method : POST
        /// 구글 플레이 연동 계정 여부
        /// </summary>
        /// <param name='_gg_id'>
        /// _gg_id : 구글 플레이 ID(gg_id로 서버 리턴이 넘어옴)
        /// </param>
        public static void Requestgoogle_is(DelegateSet<cs_google_is_c> deldata, string _gg_id)
        {
            // google_is is built from the id alone, with no user info, like the other *_is checks.
            cs_google_is_packet packet = new cs_google_is_packet(_gg_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : google_link_state
        /// uri : /google_link_state/
        /// HTTP Method : POST
        /// 구글 연동 상태
        /// </summary>
        /// <param name='_gg_id'>
        /// _gg_id : 구글 플레이 ID(gg_id로 서버리턴이 넘어옴)
        /// </param>
        public static void Requestgoogle_link_state(DelegateSet<cs_google_link_state_c> deldata, string _gg_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // The link-state request adds user info to the google id, unlike google_is.
            cs_google_link_state_packet packet = new cs_google_link_state_packet(U, _gg_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : google_login
        /// uri : /google_login/
        /// HTTP Method : POST
        /// 구글 플레이 로그인
        /// </summary>
        /// <param name='_gg_id'>
        /// _gg_id : 구글 아이디
        /// </param>
        public static void Requestgoogle_login(DelegateSet<cs_google_login_c> deldata, string _gg_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_google_login_packet packet = new cs_google_login_packet(U, _gg_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : google_logout
        /// uri : /google_logout/
        /// HTTP Method : POST
        /// 구글 플레이 연동 해제
        /// </summary>
        public static void Requestgoogle_logout(DelegateSet<cs_google_logout_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_google_logout_packet packet = new cs_google_logout_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : heart_buy
        /// uri : /heart_buy/
        /// HTTP Method : POST
        /// 루비로 하트 구매 코드시트 참조) 결제 아님 ++)하트 구매 코인만 차감
        /// </summary>
        /// <param name='_heart'>
        /// _heart : 구매할 하트 크리스탈 아이템 수량
        /// </param>
        public static void Requestheart_buy(DelegateSet<cs_heart_buy_c> deldata, int _heart, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_heart_buy_packet packet = new cs_heart_buy_packet(U, _heart);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : heart_info
        /// uri : /heart_info/
        /// HTTP Method : POST
        /// 하트보내기 / 체력보충 사용 (하트 정보) 크리스탈1종류만 사용가능 결제 아님 ++ 하트 구매
        /// </summary>
        public static void Requestheart_info(DelegateSet<cs_heart_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_heart_info_packet packet = new cs_heart_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : image_notice_info
        /// uri : /image_notice_info/
        /// HTTP Method : POST
        /// 출석체크 이벤트 정보(서버째 내용넣지도않음 - 출석체크 전용 배너 정보) 공지사항과 동일(공지사항 - 배너에 이미지 올리는것들은 이곳에)
        /// </summary>
        public static void Requestimage_notice_info(DelegateSet<cs_image_notice_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_image_notice_info_packet packet = new cs_image_notice_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : item_buy
        /// uri : /item_buy/
        /// HTTP Method : POST
        /// </summary>
        /// <param name='_shop_idx'>
        /// _shop_idx : 상점 상품아이디(shopid)
        /// </param>
        public static void Requestitem_buy(DelegateSet<cs_item_buy_c> deldata,
            int _shop_idx, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_item_buy_packet packet = new cs_item_buy_packet(U, _shop_idx);

            packet.SetDelegateSet(deldata);
            // The fixed-count variant of item_buy. Only the shop index is sent besides the user
            // info.
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : item_info
        /// uri : /item_info/
        /// HTTP Method : POST
        /// 상시 아이템 사용
        /// </summary>
        public static void Requestitem_info(DelegateSet<cs_item_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_item_info_packet packet = new cs_item_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : obnenix_idp_change
        /// uri : /obnenix_idp_change/
        /// HTTP Method : POST
        /// 인텔 변경 => CS에서 tocken으로 유저 정보 취득 => 다른 계정은 null값으로 넘어오고 번경시 사용됨
        /// </summary>
        /// <param name='_create'>
        /// _create : 계정생성여부 (없으면 0 있으면 1)
        /// </param>
        /// <param name='_playerid'>
        /// _playerid : 카카오 플레이어 정보
        /// </param>
        /// <param name='_idpid'>
        /// _idpid : 카카오톡 아이디 정보
        /// </param>
        /// <param name='_zat'>
        /// _zat : 완료인증 인증 토큰
        /// </param>
        /// <param name='_idpcode'>
        /// _idpcode : 토큰 코드 require_certification_token(6), dummy(7)
        /// </param>
        /// <param name='_c_ver'>
        /// _c_ver : CS 버전
        /// </param>
        /// <param name='_os'>
        /// _os : Unity의 RuntimePlatform (Android : 11, iOS : 8)
        /// </param>
        /// <param name='_nation'>
        /// _nation : 국가 코드
        /// </param>
        /// <param name='_lang'>
        /// _lang : 언어
        /// </param>
        /// <param name='_push'>
        /// _push : 푸시아이디 a????\b???  (GCM or APNS 발급된 토큰  없을 시 nonpush)
        /// </param>
        /// <param name='_fb_pic_url'>
        /// _fb_pic_url : 페이스북 이미지
        /// </param>
        /// <param name='_fb_name'>
        /// _fb_name : 페이스북 이름
        /// </param>
        /// <param name='_utc'>
        /// _utc : utc
        /// </param>
        /// <param name='_os_info'>
        /// _os_info : SystemInfo.operatingSystem
        /// </param>
        /// <param name='_dev_info'>
        /// _dev_info : SystemInfo.deviceModel
        /// </param>
        /// <param name='_dev_id'>
        /// _dev_id : DeviceUUID
        /// </param>
        /// <param name='_pre_uid'>
        /// _pre_uid : 기존 휴대폰계정 pre_uid
        /// </param>
        /// <param name='_pre_playerid'>
        /// _pre_playerid : 기존 휴대폰계정 playerid
        /// </param>
        /// <param name='_pre_idpid'>
        /// _pre_idpid : 인텔 변경할(기존) 계정 카카오톡 아이디 정보
        /// </param>
        /// <param name='_pre_idpcode'>
        /// _pre_idpcode : 인텔 변경할계정(기존) 토큰 코드 require_certification_token(6), dummy(7)
        /// </param>
        public static void Requestkakao_idp_change(
            DelegateSet<cs_obnenix_idp_change_c> deldata,
            int _create, string _playerid, string _idpid, string _zat, string _idpcode, string _c_ver, int _os, string _nation, string _lang, string _push, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id, string _pre_uid, string _pre_playerid, string _pre_idpid, string _pre_idpcode, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Twenty values go to the packet by position, most of them strings. The four _pre_
            // values describe the account being changed from and come after the fields of the new
            // one, so keep both groups in this order.
            cs_obnenix_idp_change_packet packet = new cs_obnenix_idp_change_packet(U, _create, _playerid, _idpid, _zat, _idpcode, _c_ver, _os, _nation, _lang, _push, _fb_pic_url, _fb_name, _utc, _os_info, _dev_info, _dev_id, _pre_uid, _pre_playerid, _pre_idpid, _pre_idpcode);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : obnenix_login
        /// uri : /obnenix_login/
        /// HTTP Method : POST
        /// 로그인 카카오 이미지는 카카오 프로필 사진으로 가져감.
        /// </summary>
        /// <param name='_create'>
        /// _create : 계정생성여부 (없으면 0 있으면 1)
        /// </param>
        /// <param name='_playerid'>
        /// _playerid : 카카오 플레이어 정보
        /// </param>
        /// <param name='_idpid'>
        /// _idpid : 카카오톡 아이디 정보
        /// </param>
        /// <param name='_zat'>
        /// _zat : 완료인증 인증 토큰(require_certification_zat)
        /// </param>
        /// <param name='_idpcode'>
        /// _idpcode : 토큰 코드 require_certification_token(6), dummy(7)
        /// </param>
        /// <param name='_c_ver'>
        /// _c_ver : CS 버전
        /// </param>
        /// <param name='_os'>
        /// _os : Unity의 RuntimePlatform (Android : 11, iOS : 8)
        /// </param>
        /// <param name='_nation'>
        /// _nation : 국가 코드
        /// </param>
        /// <param name='_lang'>
        /// _lang : 언어
        /// </param>
        /// <param name='_push'>
        /// _push : 푸시아이디 a????\b???  (GCM or APNS 발급된 토큰  없을 시 nonpush)
        /// </param>
        /// <param name='_fb_pic_url'>
        /// _fb_pic_url : 페이스북 이미지
        /// </param>
        /// <param name='_fb_name'>
        /// _fb_name : 페이스북 이름
        /// </param>
        /// <param name='_utc'>
        /// _utc : utc
        /// </param>
        /// <param name='_os_info'>
        /// _os_info : SystemInfo.operatingSystem
        /// </param>
        /// <param name='_dev_info'>
        /// _dev_info : SystemInfo.deviceModel
        /// </param>
        /// <param name='_dev_id'>
        /// _dev_id : DeviceUUID
        /// </param>
        public static void Requestkakao_login(
            DelegateSet<cs_obnenix_login_c> deldata,
            int _create, string _playerid, string _idpid, string _zat, string _idpcode, string _c_ver, int _os, string _nation, string _lang, string _push, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // The same sixteen fields, in the same order, as the leading part of the idp change
            // request, without the _pre_ values.
            cs_obnenix_login_packet packet = new cs_obnenix_login_packet(U, _create, _playerid, _idpid, _zat, _idpcode, _c_ver, _os, _nation, _lang, _push, _fb_pic_url, _fb_name, _utc, _os_info, _dev_info, _dev_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : obnenix_reservation
        /// uri : /obnenix_reservation/
        /// HTTP Method : POST
        /// 탈퇴예약
        /// </summary>
        public static void Requestkakao_reservation(DelegateSet<cs_obnenix_reservation_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_obnenix_reservation_packet packet = new cs_obnenix_reservation_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : obnenix_withdraw
        /// uri : /obnenix_withdraw/
        /// HTTP Method : POST
        /// 탈퇴
        /// </summary>
        /// <param name='_playerid'>
        /// _playerid : 카카오 플레이어 정보
        /// </param>
        /// <param name='_idpid'>
        /// _idpid : 카카오톡 아이디 정보
        /// </param>
        /// <param name='_zat'>
        /// _zat : 완료인증 인증 토큰
        /// </param>
        /// <param name='_idpcode'>
        /// _idpcode : 토큰 코드 require_certification_token(6), dummy(7)
        /// </param>
        public static void Requestkakao_withdraw(DelegateSet<cs_obnenix_withdraw_c> deldata, string _playerid, string _idpid, string _zat, string _idpcode, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_obnenix_withdraw_packet packet = new cs_obnenix_withdraw_packet(U, _playerid, _idpid, _zat, _idpcode);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : obnenix_withdraw_cancel
        /// uri : /obnenix_withdraw_cancel/
        /// HTTP Method : POST
        /// 탈퇴취소
        /// </summary>
        /// <param name='_playerid'>
        /// _playerid : 카카오 플레이어 정보
        /// </param>
        /// <param name='_idpid'>
        /// _idpid : 카카오톡 아이디 정보
        /// </param>
        /// <param name='_zat'>
        /// _zat : 완료인증 인증 토큰
        /// </param>
        /// <param name='_idpcode'>
        /// _idpcode : 토큰 코드 require_certification_token(6), dummy(7)
        /// </param>
        public static void Requestkakao_withdraw_cancel(DelegateSet<cs_obnenix_withdraw_cancel_c> deldata, string _playerid, string _idpid, string _zat, string _idpcode, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_obnenix_withdraw_cancel_packet packet = new cs_obnenix_withdraw_cancel_packet(U, _playerid, _idpid, _zat, _idpcode);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : login
        /// uri : /login/
        /// HTTP Method : POST
        /// 계정 OR 완료인증 통과 후 로그인
        /// </summary>
        /// <param name='_c_ver'>
        /// _c_ver : CS 버전
        /// </param>
        /// <param name='_os'>
        /// _os : Unity의 RuntimePlatform (Android : 11, iOS : 8)
        /// </param>
        /// <param name='_nation'>
        /// _nation : 국가 코드
        /// </param>
        /// <param name='_fb_login_flag'>
        /// _fb_login_flag : 페이스북 로그인 시도 true , 아니면 false
        /// </param>
        /// <param name='_gg_login_flag'>
        /// _gg_login_flag : 구글 플레이 로그인 시도 true  아니면 false
        /// </param>
        /// <param name='_ios_login_flag'>
        /// _ios_login_flag : 애플 로그인 시도 true , 아니면 false
        /// </param>
        /// <param name='_push'>
        /// _push : 푸시아이디 a????\b???  (GCM or APNS 발급된 토큰  없을 시 nonpush)
        /// </param>
        /// <param name='_fb_id'>
        /// _fb_id : 페이스북 아이디
        /// </param>
        /// <param name='_gg_id'>
        /// _gg_id : 구글 아이디
        /// </param>
        /// <param name='_ios_id'>
        /// _ios_id : 애플 아이디
        /// </param>
        /// <param name='_fb_pic_url'>
        /// _fb_pic_url : 페이스북 사진 url
        /// </param>
        /// <param name='_fb_name'>
        /// _fb_name : 페이스북 이름
        /// </param>
        /// <param name='_utc'>
        /// _utc : utc
        /// </param>
        /// <param name='_os_info'>
        /// _os_info : SystemInfo.operatingSystem
        /// </param>
        /// <param name='_dev_info'>
        /// _dev_info : SystemInfo.deviceModel
        /// </param>
        /// <param name='_dev_id'>
        /// _dev_id : DeviceUUID
        /// </param>
        public static void Requestlogin(
            DelegateSet<cs_login_c> deldata,
            string _c_ver, int _os, string _nation, int _fb_login_flag, int _gg_login_flag, int _ios_login_flag, string _push, string _fb_id, string _gg_id, string _ios_id, string _fb_pic_url, string _fb_name, int _utc, string _os_info, string _dev_info, string _dev_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // The three login flags are ints, not bools, and sit between _nation and _push. The
            // ids after _push follow the same facebook, google, apple order as the flags.
            cs_login_packet packet = new cs_login_packet(U, _c_ver, _os, _nation, _fb_login_flag, _gg_login_flag, _ios_login_flag, _push, _fb_id, _gg_id, _ios_id, _fb_pic_url, _fb_name, _utc, _os_info, _dev_info, _dev_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : lucky_capsule
        /// uri : /lucky_capsule/
        /// HTTP Method : POST
        /// 캡슐 정보 가져옴,,, 서버에서 남은시간 1분 남았을때 정보 가져옴.(만약 시작시 다시 끝나는 시간을 1분남기도록 호출가능), 모두 열어서 다시 1개 주어서 없을 때 호출함.
        /// </summary>
        /// <param name='_lucky_capsule_id'>
        /// _lucky_capsule_id : 지점(1enter,2char,3dayshop)
        /// </param>
        public static void Requestlucky_capsule(DelegateSet<cs_lucky_capsule_c> deldata, int _lucky_capsule_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _lucky_capsule_id is sent as given, with no check of its value here.
            cs_lucky_capsule_packet packet = new cs_lucky_capsule_packet(U, _lucky_capsule_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : mailbox_acquire
        /// uri : /mailbox_acquire/
        /// HTTP Method : POST
        /// 우편함 내역 수령
        /// </summary>
        /// <param name='_seq'>
        /// _seq : 우편함 고유 키
        /// </param>
        public static void Requestmailbox_acquire(DelegateSet<cs_mailbox_acquire_c> deldata, int _seq, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_mailbox_acquire_packet packet = new cs_mailbox_acquire_packet(U, _seq);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : mailbox_info
        /// uri : /mailbox_info/
        /// HTTP Method : POST
        /// 우편 정보
        /// </summary>
        public static void Requestmailbox_info(DelegateSet<cs_mailbox_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_mailbox_info_packet packet = new cs_mailbox_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : monthly_info
        /// uri : /monthly_info/
        /// HTTP Method : POST
        /// 월정액 상품 정보
        /// </summary>
        public static void Requestmonthly_info(DelegateSet<cs_monthly_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_monthly_info_packet packet = new cs_monthly_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : open_event
        /// uri : /open_event/
        /// HTTP Method : POST
        /// 오픈기념 이벤트 이미지 이전 version(6, 7)
        /// </summary>
        public static void Requestopen_event(DelegateSet<cs_open_event_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_open_event_packet packet = new cs_open_event_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : package_character
        /// uri : /package_character/
        /// HTTP Method : POST
        /// 캐릭터 패키지
        /// </summary>
        /// <param name='_p_id'>
        /// _p_id : PKID 고유 아이디
        /// </param>
        /// <param name='_product_code'>
        /// _product_code : 상품코드 productid
        /// </param>
        /// <param name='_product_id'>
        /// _product_id : 구매하는 상품의 ID shopid
        /// </param>
        /// <param name='_developerpayload'>
        /// _developerpayload : developerpayload(서버에서 리턴 받은 페이로드와 동일한값)
        /// </param>
        /// <param name='_purchase_token'>
        /// _purchase_token : 결제 토큰 값 Unity PurchaseEventArgs orderId
        /// </param>
        /// <param name='_purchase_time'>
        /// _purchase_time : 결제 시간값 utc
        /// </param>
        /// <param name='_receipt'>
        /// _receipt : 결제 영수증 Anystore 영수증 값
        /// </param>
        /// <param name='_order_id'>
        /// _order_id :
        /// 정기결제(구독) 상품에만 해당 됩니다.
        /// GPA로 시작하는 구글 결제 주문번호.
        /// 부정 구매 방지용으로 반드시 보내주세요.
        /// </param>
        /// <param name='_zat'>
        /// _zat :
        /// 정기결제(구독) 상품에만 해당됩니다.
        /// 만료 처리에 사용합니다.
        /// 서버에 따로 퍼블리셔가 있는 경우에만 보내주세요.
        /// 퍼블리셔에서 만료 체크를 하는경우에만 보내주시면 됩니다.
        /// 만약 파라미터 만료체크 없이 결제가 진행된 경우에는
        /// 만료 인증을 다시 요청해야 되오니 참조 바랍니다.
        /// 무료 체험 상품등록 시 정기결제(구독)으로 꼭 선택후 등록해 주세요.
        /// 위 방법으로 등록하면 해당 파라미터 값이 internal_product_id
        /// 값으로 변경 됩니다.
        /// </param>
        public static void Requestpackage_character(DelegateSet<cs_package_character_c> deldata, int _p_id, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, string _order_id, string _zat, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Like the ruby and monthly purchases, but with _p_id first and no _game_in. The five
            // strings in a row reach the packet by position only.
            cs_package_character_packet packet = new cs_package_character_packet(U, _p_id, _product_code, _product_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _order_id, _zat);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : package_character_info
        /// uri : /package_character_info/
        /// HTTP Method : POST
        /// 캐릭터 패키지정보
        /// </summary>
        public static void Requestpackage_character_info(DelegateSet<cs_package_character_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_package_character_info_packet packet = new cs_package_character_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : package_specials
        /// uri : /package_specials/
        /// HTTP Method : POST
        /// 박스 특별 구매
        /// </summary>
        public static void Requestpackage_specials(DelegateSet<cs_package_specials_c> deldata, int _buy_check_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, string _order_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Takes _buy_check_id in place of the product code and id, and has no _zat. The four
            // strings after _buy_check_id are positional.
            cs_package_specials_packet packet = new cs_package_specials_packet(U, _buy_check_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _order_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : package_starter_buy
        /// uri : /package_starter_buy/
        /// HTTP Method : POST
        /// 스타터 패키지 구입
        /// </summary>
        /// <param name='_p_id'>
        /// _p_id : 패키지 Key(패키지 사고자 할때 키) ex)스타터 패키지 : 2a????\b??1 플러스 패키지 : 2a????\b??2 프리미엄 패키지 : 2a????\b??3
        /// </param>
        /// <param name='_product_code'>
        /// _product_code : 상품코드 productid
        /// </param>
        /// <param name='_product_id'>
        /// _product_id : 구매하는 상품의 ID shopid
        /// </param>
        /// <param name='_developerpayload'>
        /// _developerpayload : developerpayload(서버에서 리턴 받은 페이로드와 동일한값)
        /// </param>
        /// <param name='_purchase_token'>
        /// _purchase_token : 결제 토큰 값 Unity PurchaseEventArgs orderId
        /// </param>
        /// <param name='_purchase_time'>
        /// _purchase_time : 결제 시간값 utc
        /// </param>
        /// <param name='_receipt'>
        /// _receipt : 결제 영수증 Anystore 영수증 값
        /// </param>
        /// <param name='_order_id'>
        /// _order_id :
        /// 정기결제(구독) 상품에만 해당 됩니다.
        /// GPA로 시작하는 구글 결제 주문번호.
        /// 부정 구매 방지용으로 반드시 보내주세요.
        /// </param>
        /// <param name='_zat'>
        /// _zat :
        /// 정기결제(구독) 상품에만 해당됩니다.
        /// 만료 처리에 사용합니다.
        /// 서버에 따로 퍼블리셔가 있는 경우에만 보내주세요.
        /// 퍼블리셔에서 만료 체크를 하는경우에만 보내주시면 됩니다.
        /// 만약 파라미터 만료체크 없이 결제가 진행된 경우에는
        /// 만료 인증을 다시 요청해야 되오니 참조 바랍니다.
        /// 무료 체험 상품등록 시 정기결제(구독)으로 꼭 선택후 등록해 주세요.
        /// 위 방법으로 등록하면 해당 파라미터 값이 internal_product_id
        /// 값으로 변경 됩니다.
        /// </param>
        public static void Requestpackage_starter_buy(DelegateSet<cs_package_starter_buy_c> deldata, int _p_id, int _product_code, int _product_id, string _developerpayload, string _purchase_token, int _purchase_time, string _receipt, string _order_id, string _zat, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Same argument shape and order as package_character; only the packet type differs.
            cs_package_starter_buy_packet packet = new cs_package_starter_buy_packet(U, _p_id, _product_code, _product_id, _developerpayload, _purchase_token, _purchase_time, _receipt, _order_id, _zat);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : payload
        /// uri : /payload/
        /// HTTP Method : POST
        /// 인앱 결제 payload 체크
        /// </summary>
        /// <param name='_product_code'>
        /// _product_code : 상품코드 productid
        /// </param>
        /// <param name='_product_id'>
        /// _product_id : 결제 상품 아이디  BU상품 shopid , 루비상품 shopid , 캐릭터 패키지 pkid , 월정액 shopid , 스타터 키트 pkid
        /// </param>
        public static void Requestpayload(DelegateSet<cs_payload_c> deldata, int _product_code, int _product_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _product_code and _product_id are both ints passed by position, so swapping them
            // compiles and sends each value as the other.
            cs_payload_packet packet = new cs_payload_packet(U, _product_code, _product_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : push_gift
        /// uri : /push_gift/
        /// HTTP Method : POST
        /// 패키지 푸쉬보상
        /// </summary>
        public static void Requestpush_gift(DelegateSet<cs_push_gift_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_push_gift_packet packet = new cs_push_gift_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : quest_info
        /// uri : /quest_info/
        /// HTTP Method : POST
        /// 퀘스트 정보
        /// </summary>
        public static void Requestquest_info(DelegateSet<cs_quest_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_quest_info_packet packet = new cs_quest_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : quest_reward
        /// uri : /quest_reward/
        /// HTTP Method : POST
        /// 퀘스트 보상 받기 write
        /// </summary>
        /// <param name='_quest_idx'>
        /// _quest_idx : 퀘스트 종류 (idx)
        /// </param>
        public static void Requestquest_reward(DelegateSet<cs_quest_reward_c> deldata, int _quest_idx, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_quest_reward_packet packet = new cs_quest_reward_packet(U, _quest_idx);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : random_friend
        /// uri : /random_friend/
        /// HTTP Method : POST
        /// 랜덤한 비회원 유저에게 친구신청 정보
        /// </summary>
        public static void Requestrandom_friend(DelegateSet<cs_random_friend_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_random_friend_packet packet = new cs_random_friend_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : review_set
        /// uri : /review_set/
        /// HTTP Method : POST
        /// 이용후기 보상
        /// </summary>
        public static void Requestreview_set(DelegateSet<cs_review_set_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_review_set_packet packet = new cs_review_set_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : settings_info
        /// uri : /settings_info/
        /// HTTP Method : POST
        /// 각 설정값 받아오기 => 알림 최초 설정시(타이틀 진입시), 설정창 오픈시
        /// </summary>
        public static void Requestsettings_info(DelegateSet<cs_settings_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_settings_info_packet packet = new cs_settings_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : settings_set
        /// uri : /settings_set/
        /// HTTP Method : POST
        /// 설정시 사용
        /// </summary>
        /// <param name='_music'>
        /// _music : Lay1 배경음 (온 : 0 / 오프 : 1)
        /// </param>
        /// <param name='_sound'>
        /// _sound : Layer2 배경음 (온 : 0 / 오프 : 1)
        /// </param>
        /// <param name='_lang'>
        /// _lang : default 0
        /// </param>
        /// <param name='_push'>
        /// _push : 푸시 (온 : 0 / 오프 : 1)
        /// </param>
        /// <param name='_obnenix_alert'>
        /// _obnenix_alert : 카카오톡 알림 (온 : 0 / 오프 : 1)
        /// </param>
        /// <param name='_random_friend'>
        /// _random_friend : 랜덤 친구 요청 (온 : 0 / 오프 : 1)
        /// </param>
        public static void Requestsettings_set(DelegateSet<cs_settings_set_c> deldata, int _music, int _sound, int _lang, int _push, int _obnenix_alert, int _random_friend, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // Six ints passed by position. Swapping two of them compiles and stores each value
            // under the other setting.
            cs_settings_set_packet packet = new cs_settings_set_packet(U, _music, _sound, _lang, _push, _obnenix_alert, _random_friend);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : stage_friend_score
        /// uri : /stage_friend_score/
        /// HTTP Method : POST
        /// 친구 스테이지 점수
        /// </summary>
        /// <param name='_stage_idx'>
        /// _stage_idx : 스테이지 인덱스
        /// </param>
        public static void Requeststage_friend_score(DelegateSet<cs_stage_friend_score_c> deldata, int _stage_idx, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_stage_friend_score_packet packet = new cs_stage_friend_score_packet(U, _stage_idx);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : stage_info
        /// uri : /stage_info/
        /// HTTP Method : POST
        /// 스테이지 정보
        /// </summary>
        /// <param name='_chapter_index'>
        /// _chapter_index : 챕터 정보(1|~끝까지 as 마지막챕터 +1) 챕터 정보는 모두 보냄. ex- 1챕터를 플레이 중일 때 보낼 때 1챕터에 대한 정보만 보내지 않음. 2챕터에 대한 정보를 보냄.
        /// </param>
        public static void Requeststage_info(DelegateSet<cs_stage_info_c> deldata, int _chapter_index, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _chapter_index is sent as given, with no range check here.
            cs_stage_info_packet packet = new cs_stage_info_packet(U, _chapter_index);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : string_url
        /// uri : /string_url/
        /// HTTP Method : POST
        /// 문자열 테이블, csv 파일, Bundle url주소
        /// </summary>
        /// <param name='_version'>
        /// _version : 버전 정보
        /// </param>
        public static void Requeststring_url(DelegateSet<cs_string_url_c> deldata, string _version, int _os)
        {

            // string_url needs only the version and os, and no user info.
            cs_string_url_packet packet = new cs_string_url_packet(_version, _os);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : tutorial_clear_req
        /// uri : /tutorial_clear_req/
        /// HTTP Method : POST
        /// 튜토리얼 클리어 완료 보고
        /// </summary>
        /// <param name='_tuto_id'>
        /// _tuto_id : 1 : TUTORIAL_DALGONA_VILLAGE 달고나섬
        /// 2 : TUTORIAL_CAVE_HAGGLER_VILLAGE --> 상점으로 바뀜
        /// 3 : TUTORIAL_SECRET_MONUMENT_VILLAGE 신비의 기념비섬
        /// 4 : TUTORIAL_MIRAGE_PUZZLE_VILLAGE 미라지 퍼즐섬
        /// 5 : TUTORIAL_FIGHT_GIANT_MILLET_STACK_VILLAGE 거인의 조가비 무덤섬 -- 제외됨 에필로그로 바뀜
        /// 6 : TUTORIAL_ABANDONED_TOYBOX_VILLAGE 버려진 장난감 상자섬
        /// 7 : TUTORIAL_MISSION 미션 퀘스트
        /// 8 : EPILOGUE 에필로그 5섬
        /// </param>
        public static void Requesttutorial_clear_req(DelegateSet<cs_tutorial_clear_req_c> deldata, int _tuto_id, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _tuto_id is sent as given, with no check against the listed ids here.
            cs_tutorial_clear_req_packet packet = new cs_tutorial_clear_req_packet(U, _tuto_id);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : tutorial_info
        /// uri : /tutorial_info/
        /// HTTP Method : POST
        /// 튜토리얼 섬에 왔을 때 튜토리얼 클리어 되었는지 FTE패킷
        /// </summary>
        public static void Requesttutorial_info(DelegateSet<cs_tutorial_info_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_tutorial_info_packet packet = new cs_tutorial_info_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : version
        /// uri : /version/
        /// HTTP Method : POST
        /// 버전 체크
        /// </summary>
        /// <param name='_version'>
        /// _version : 버전 정보
        /// </param>
        /// <param name='_os'>
        /// _os : 오에스  Unity의 RuntimePlatform (Android : 11, iOS : 8)
        /// </param>
        /// <param name='_nation'>
        /// _nation : 국가 코드
        /// </param>
        /// <param name='_lang'>
        /// _lang : 언어
        /// </param>
        public static void Requestversion(DelegateSet<cs_version_c> deldata, string _version, int _os, string _nation, string _lang)
        {

            // The version check is built from the version, os, nation and language only, with no
            // user info.
            cs_version_packet packet = new cs_version_packet(_version, _os, _nation, _lang);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : village_reward_req
        /// uri : /village_reward_req/
        /// HTTP Method : POST
        /// 하우스 건축
        /// </summary>
        /// <param name='_chapter'>
        /// _chapter : 하우스 건축 챕터정보 (1|2|3|4|5)
        /// </param>
        /// <param name='_build_num'>
        /// _build_num : 건축할 인덱스(0|1|2|3)
        /// </param>
        public static void Requestvillage_reward_req(DelegateSet<cs_village_reward_req_c> deldata, int _chapter, int _build_num, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            // _chapter and _build_num are both ints passed by position, so their order is not
            // checked.
            cs_village_reward_req_packet packet = new cs_village_reward_req_packet(U, _chapter, _build_num);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// CS 레이블 : withdraw
        /// uri : /withdraw/
        /// HTTP Method : POST
        /// CS 탈퇴(삭제)
        /// </summary>
        public static void Requestwithdraw(DelegateSet<cs_withdraw_c> deldata, IUserInfo uinfo = null)
        {
            IUserInfo U = (uinfo == null) ? UserInfoManager.Instance : uinfo;

            cs_withdraw_packet packet = new cs_withdraw_packet(U);

            packet.SetDelegateSet(deldata);
            WWWManager.Instance.AddRequestQueue(packet, 15.0f, 2);
        }

        /// <summary>
        /// Requestcheck_e sends each member's number as the check value and its name as the code.
        /// Inserting, removing or reordering members changes what the server receives for every
        /// member after that point, even for steps that did not change.
        /// </summary>
        public enum FTEType
        {
            /// <summary>
            /// Numbering starts at 1 and each later member counts up by one, so Obnenix_Start is 2
            /// and Stage3_Clear is 13. No member yields check 0, which is the value Requestcheck_d
            /// always sends.
            /// </summary>
            OBB_Start = 1,              // OBB 다운로드 시작
            Obnenix_Start,                // 카카오 게임 접속 시작
            Obnenix_End,                  // 카카오 게임 접속 종료
            LocalVersionLoad_Start,     // 로컬 버전 파일 읽기 시작
            LocalStringLoad_Start,      // 로컬 스트링 파일 읽기 시작
            Policy_N_Login_Start,       // 서버점검, 강제업데이트체크 / 로그인 시작
            CSVersion_Start,            // CS 버전 확인 시작
            Patch_Start,                // 버전파일, 스트링 파일 다운로드 시작
            LoadSqlite_Start,           // 시트파일 읽기 시작
            Server_Login_Start,         // 서버 로그인 시작
            Select_Chatacter_End,       // 캐릭터 선택 종료
            Stage1_Clear,	            //	튜토리얼 스테이지 1-3 종료
            Stage3_Clear,	            // 	인게임 최초 진입(3-1) 종료
            /// <summary>
            /// Max is a bound, not a step, and it is 14 with the members as they stand.
            /// Requestcheck_e refuses it and reports it through Requestcheck_d instead, so it must
            /// stay last and new steps go before it.
            /// </summary>
            Max
        }
    }
}
