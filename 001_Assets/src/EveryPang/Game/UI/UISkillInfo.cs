/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UISkillInfo : MonoBehaviour
	{
	}
}
