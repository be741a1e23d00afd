/*
 * Holds serialized title, message and item icon references and has no behaviour of its own.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;

	public class uMailItemRecieveResult : MonoBehaviour
	{
		[SerializeField]
		UILabel title_;
		[SerializeField]
		UILabel message_;
		[SerializeField]
		uIcon itemIcon_;
	}
}
