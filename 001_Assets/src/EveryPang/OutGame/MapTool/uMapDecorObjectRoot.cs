/*
 * Empty component type; the select mark reads only its transform position.
 */
using UnityEngine;

public class uMapDecorObjectRoot : MonoBehaviour {
	public uMapDecorObjectRoot ()
	{
	}
}
