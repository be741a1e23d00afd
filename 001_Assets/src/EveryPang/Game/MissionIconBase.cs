/*
 * Common base for mission icons, exposing which icon kind a subclass is and the world position
 * effects should head for; subclasses set both.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class MissionIconBase : MonoBehaviour
	{
		#region - Enum -

		public enum Type
		{
			SINGLE,
			MULTI,
			SCORE,
			MATERIAL
		}
		#endregion

		#region - Property -

		public Type type { get; protected set; }

		public Vector3 effectPos { get; protected set; }

		#endregion
	}
}
