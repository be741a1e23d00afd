/*
 * Keeps the last attendance-event record from the server and a flag for whether it still needs
 * showing: SetInfo treats type 0 as already displayed and any other type as pending.
 */
namespace EveryPang.OutGame
{
	public class AttendanceEventInfo
	{
		bool isAlreadyDisplayed_;
		
		public cs_attendance_event_info_c recievedInfo_ { get; private set; }
		
		public AttendanceEventInfo()
		{

		}
		
		public void SetInfo( cs_attendance_event_info_c _data )
		{
			if( _data.type == 0 ) // 0이 아니면, 이건 출석 보상을 받지 않은 상태이다.
			{
				isAlreadyDisplayed_ = true;
			}
			else
			{
				isAlreadyDisplayed_ = false;
			}


			
			recievedInfo_ = _data;
		}
		
		public void SetAlreadyDisplayed()
		{
			isAlreadyDisplayed_ = true;
		}
		
		public bool IsAlreadyDisplayed()
		{
			return isAlreadyDisplayed_;
		}
	}
}
