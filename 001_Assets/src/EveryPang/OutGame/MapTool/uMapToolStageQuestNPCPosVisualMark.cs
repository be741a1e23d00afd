/*
 * Writes a stage's stageId as text on a serialized label, which must be assigned before
 * SetStageInfo runs.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uMapToolStageQuestNPCPosVisualMark : MonoBehaviour
	{
		[SerializeField] UILabel stageNum_;

		public uMapToolStageQuestNPCPosVisualMark ()
		{
		}

		public void SetStageInfo( MapStageInfo _stageInfo )
		{
			stageNum_.text = _stageInfo.stageId.ToString();
		}
	}
}
