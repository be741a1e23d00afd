/*
 * Caches the server's monthly-info record and answers three questions from it: bought (either end
 * time is not -1), reward waiting (bought and a non-empty mail box), and timed out (not bought,
 * yet both guide flags nonzero). SetMonthlyData must be called first; until then every query
 * returns false.
 */
using Solvovex;
using MyData.Data;


namespace EveryPang.OutGame
{
	public class MonthlyInfo
	{
		public cs_monthly_info_c cachedMonthlyData { get; protected set; }
		public MonthlyInfo()
		{
		}

		public bool IsAlreadyBuy()
		{
			if (cachedMonthlyData == null)
				return false;

			if (cachedMonthlyData.end_time == -1 && cachedMonthlyData.end_time_2 == -1)
			{
				return false;
			}


			return true;
		}
		public bool IsMonthlyGet()
		{
			if (IsAlreadyBuy() == false)
				return false;
			if (cachedMonthlyData.mail_box_info == null)
				return false;
			if (cachedMonthlyData.mail_box_info.Length == 0)
				return false;

			return true;
		}
		public bool IsMonthlyTimeout()
		{
			if (IsAlreadyBuy() == true)
				return false;
			if (cachedMonthlyData == null)
				return false;
			if (cachedMonthlyData.guide_flag == 0)
				return false;
			if (cachedMonthlyData.guide_flag_2 == 0)
				return false;



			return true;
		}
		public void SetMonthlyData(cs_monthly_info_c data)
		{
			cachedMonthlyData = data;
		}
	}
}
