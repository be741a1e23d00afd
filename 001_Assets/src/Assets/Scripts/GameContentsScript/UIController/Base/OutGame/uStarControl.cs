using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
	// 캐릭터 등급 별 표시 : 등급 수만큼 별을 켠다
	public class uStarControl : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] stars_ = new GameObject[0];

		public void SetGrade(int _grade)
		{
			for (int i = 0; i < stars_.Length; ++i)
			{
				stars_[i].SetActive(i < _grade);
			}
		}

		public void SetTableID(int _charMidx)
		{
			mst_character tabledata = DataManager.Getmst_character(_charMidx);
			SetGrade(tabledata != null ? tabledata.grade : 0);
		}
	}
}
