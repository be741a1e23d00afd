namespace EveryPangPacket.Packet.Define
{
	public class ServerDefine
	{
		// cs_attendance_event_info 의 type
		public enum AttendanceEventInfoType
		{
			Recieve = 1,	// 오늘 출석 보상을 받음
		}
	}
}
