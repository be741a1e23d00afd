/*
 * Carries the received attendance event info that popAttendanceEvent reads on opening.
 */
namespace EveryPang.OutGame
{
    public class AttendanceEventPopupData : OutGameUIOptionBase 
    {
        public cs_attendance_event_info_c recievedEventInfo_;
    }
}
