/*
 * Sequence step that requests the attendance event info, passes the reply to
 * UserInfoManager.SetAttendanceEventInfo, and sets IsEnd when the request completes, which marks
 * the step as finished.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;

    public class SequenceAttendanceEventInfo : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.ATTENDANCEEVENTINFO;
            }
        }

        public override string Message
        {
            get
            {
                return "일일 출석 이벤트 정보";
            }
        }

        public override void SetSequence()
        {
            base.SetSequence();

            // IsEnd is set only in the completion callback, so the step stays unfinished until the
            // reply arrives.
            var CompleteFunc = DelegateSet<cs_attendance_event_info_c>.ErrorNDataDel(UserInfoManager.Instance.SetAttendanceEventInfo);
            CompleteFunc.SetCompleteDel(() =>
            {
                IsEnd = true;
            });
            WWWRequest.Requestattendance_event_info(CompleteFunc);
        }
    }
}
