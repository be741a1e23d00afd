namespace EveryPang.OutGame
{
	public class OutGameEventNotifier
	{
		// cs_attendance_event_info 의 event_id (1부터)
		public enum eAttendanceEventType
		{
			Day7 = 1,
			Day14 = 2,
			Day30 = 3,
		}
	}
}
