/*
 * Component holding one public serialized index; its Start and Update do nothing.
 */
using UnityEngine;

public class uMapToolMapPieceRoot : MonoBehaviour {
	public int mapPieceIndexInChapter_;

	void Start () {}
	
	void Update () {}
}
