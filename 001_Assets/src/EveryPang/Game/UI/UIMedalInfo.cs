/*
 * Drives the score gauge. It counts the displayed score up toward the game score, fills the gauge
 * in proportion to the top medal threshold, and spawns a UIMedalEffect each time the score crosses
 * a threshold. Start places the three medal slots along an arc according to each threshold's share
 * of the top one, and hides their icons until UIMedalEffect turns each back on. UpdateAddScore
 * sets the counting speed. Because _addScore starts at 0, the counter stays still until
 * UpdateAddScore is first called.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UIMedalInfo : MonoBehaviour
	{
		[System.Serializable]
		public class MedalObject
		{
			public Transform transform;
			public UISprite medalIcon;
		}
		
		/// <summary>
		/// Ordered by grade: index i holds the slot for grade i+1 and lines up with medalScores[i].
		/// </summary>
		public MedalObject[] medalObjects = new MedalObject[3];
		public UISprite gaugeSprite;
		public UILabel scoreLabel;
		
		public int medalGrade { get; private set; }
		
		float _currentScore;
		float _addScore;
		
		/// <summary>
		/// Fill range of the gauge sprite: a score of zero shows 0.47, and reaching medalScores[2]
		/// shows 0.775.
		/// </summary>
		public const float gaugeMin = 0.47f;
		public const float gaugeMax = 0.775f;
		public const float gaugeRadius = 83.0f;
		
		/// <summary>
		/// Angles in radians along the gauge arc; a slot at angle a sits at (r·sin a, r·cos a) with
		/// r = gaugeRadius.
		/// </summary>
		public const float medalAngleMin = -2.953097f;
		public const float medalAngleMax = -4.869468f;
		
		void Start()
		{
			// Each threshold as a fraction of the top one; for example, scores 1000, 2000 and 4000
			// give rates 0.25 and 0.5.
			float rate1 = (float)GameStageManager.I.stageInfo.medalScores[0] / GameStageManager.I.stageInfo.medalScores[2];
			float rate2 = (float)GameStageManager.I.stageInfo.medalScores[1] / GameStageManager.I.stageInfo.medalScores[2];
			
			float angle1 = Mathf.Lerp(medalAngleMin, medalAngleMax, rate1);
			float angle2 = Mathf.Lerp(medalAngleMin, medalAngleMax, rate2);
			// The third medal always sits at the end of the arc, where the gauge is full.
			float angle3 = medalAngleMax;
			
			medalObjects[0].transform.localPosition = new Vector3(gaugeRadius * Mathf.Sin(angle1), gaugeRadius * Mathf.Cos(angle1), 0.0f);
			medalObjects[1].transform.localPosition = new Vector3(gaugeRadius * Mathf.Sin(angle2), gaugeRadius * Mathf.Cos(angle2), 0.0f);
			medalObjects[2].transform.localPosition = new Vector3(gaugeRadius * Mathf.Sin(angle3), gaugeRadius * Mathf.Cos(angle3), 0.0f);
			
			for(int i=0; i<medalObjects.Length; ++i)
			{
				medalObjects[i].medalIcon.gameObject.SetActive(false);
			}
			
			gaugeSprite.fillAmount = gaugeMin;
			scoreLabel.text = "0";
			
			medalGrade = 0;
		}
		
		void Update()
		{
			// Nothing updates while GameManager.I.isHack is true.
			if(GameManager.I.isHack)
				return;
			
			// Counts up at _addScore per second and clamps at the integer score, so the label
			// never overshoots.
			if(_currentScore < (int)GameManager.I.score)
			{
				_currentScore += _addScore * Time.deltaTime;
				if(_currentScore >= (int)GameManager.I.score)
				{
					_currentScore = (int)GameManager.I.score;
				}
				
				scoreLabel.text = string.Format("{0:#,##0}", (int)_currentScore);
			}
			
			// Values above 1 are not clamped here, but Mathf.Lerp clamps its t to [0,1], so the
			// fill stops at gaugeMax.
			float value_ = _currentScore > 0.0f ? _currentScore / GameStageManager.I.stageInfo.medalScores[2] : 0.0f;
			gaugeSprite.fillAmount = Mathf.Lerp(gaugeMin, gaugeMax, value_);
			
			// At most one medal is awarded per frame; if the counter passes two thresholds in one
			// frame, the second is awarded on the next frame.
			if(medalGrade < 3)
			{
				if(_currentScore >= GameStageManager.I.stageInfo.medalScores[medalGrade])
				{
					++medalGrade;
					
					GameObject clone = Evdanix.GameObjectManager.I.CreateGameObject("UI", "UIMedalEffect");
					clone.transform.SetParent(GameUIManager.I.uiEffectRoot);
					clone.transform.localScale = Vector3.one;
					// The effect starts from a fixed world point, which Init converts to UI space.
					clone.GetComponent<UIMedalEffect>().Init(medalGrade, new Vector3(360.0f, 1070.0f, 0.0f));
				}
			}
		}
		
		public void UpdateAddScore()
		{
			// The rate is twice the remaining gap per second, with a floor of 100. A gap of 500
			// gives 1000/s, so the counter closes the gap in 0.5 s; a gap of 30 gives 100/s.
			_addScore = Mathf.Max(100.0f, ((int)GameManager.I.score - _currentScore) * 2.0f);
		}
	}
}
