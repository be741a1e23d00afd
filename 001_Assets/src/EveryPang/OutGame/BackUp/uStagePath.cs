/*
 * Holds a serialized list of uStagePathObject components making up a stage path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uStagePath : MonoBehaviour
	{
		public List<uStagePathObject> stagePathObjectList = new List<uStagePathObject>();

		public void OnStagePathObjectChanged()
		{
		}
	}
}
