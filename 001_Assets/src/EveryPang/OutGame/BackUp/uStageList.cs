/*
 * MonoBehaviour in the OutGame namespace that declares no members.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uStageList : MonoBehaviour
	{
	}
}
