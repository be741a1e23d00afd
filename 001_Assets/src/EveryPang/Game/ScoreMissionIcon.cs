/*
 * Score-goal icon that shows the target score and turns on a check icon once GameManager's score
 * reaches it; only Init turns the check off again.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class ScoreMissionIcon : MissionIconBase
	{
		#region - Variable -

		public SpriteRenderer checkIcon;
		public TextMesh missionText;
		public TextMesh scoreText;

		private int _targetScore;

		#endregion

		#region - Event -

		private void Awake()
		{
			type = Type.SCORE;
		}

		private void Update()
		{
			if (checkIcon.enabled == false && GameManager.I.score >= _targetScore)
			{
				checkIcon.enabled = true;
			}
		}

		#endregion

		#region - Method -

		public void Init(int target_score)
		{
			_targetScore = target_score;

			missionText.text = "목표 점수 :";
			// Groups thousands, so 12500 shows as 12,500 under a culture that uses commas.
			scoreText.text = string.Format("{0:#,##0}", _targetScore);

			checkIcon.enabled = false;

			effectPos = scoreText.transform.position;
		}

		#endregion
	}
}
