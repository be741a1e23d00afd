/*
 * Sequence step that requests daily attendance data, hands it to
 * UserInfoManager.SetLoginRewardInfo, and sets IsEnd from the completion callback.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;

    public class SequenceLoginRewardInfo : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.LOGINREWARDINFO;
            }
        }

        public override string Message
        {
            get
            {
                return "로그인 보상 정보";
            }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            // Mirrors SequenceAttendanceEventInfo with a different request and handler, and IsEnd
            // is set only in the completion callback.
            var CompleteFunc = DelegateSet<cs_daily_attendance_c>.ErrorNDataDel(UserInfoManager.Instance.SetLoginRewardInfo);
            CompleteFunc.SetCompleteDel(() =>
            {
                IsEnd = true;
            });
            WWWRequest.Requestdaily_attendance(CompleteFunc);
        }
    }
}
