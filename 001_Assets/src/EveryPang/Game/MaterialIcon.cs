/*
 * Shows a material icon either as piece objects or as a completed object: Start hides everything
 * when pieces exist and shows only the complete object when there are none, and Complete hides the
 * pieces and shows the complete object.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class MaterialIcon : MonoBehaviour
	{
		#region - Variable -

		public GameObject[] pieceObjects;
		public GameObject completeObject;
		#endregion

		#region - Event -

		public void Start()
		{
			if(pieceObjects.Length > 0)
			{
				for (int i = 0; i < pieceObjects.Length; i++)
				{
					pieceObjects[i].SetActive(false);
				}

				completeObject.SetActive(false);
			}
			else
			{
				completeObject.SetActive(true);
			}
		}

		#endregion

		#region - Method -

		public int pieceCount
		{
			get
			{
				return pieceObjects.Length;
			}
		}

		public void Complete()
		{
			for (int i = 0; i < pieceObjects.Length; i++)
			{
				pieceObjects[i].SetActive(false);
			}

			completeObject.SetActive(true);
		}

		#endregion
	}
}
