/*
 * Stores a back-reference to its owning MapStageInfo, serialized but hidden in the inspector, with
 * a setter and getter.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uStagePathObject : MonoBehaviour
	{
		[HideInInspector] 
		[SerializeField]
		private MapStageInfo parentStage_;

		public void SetParentStage(MapStageInfo _stage)
		{
			parentStage_ = _stage;
		}

		public MapStageInfo GetParentStage()
		{
			return parentStage_;
		}
	}
}
