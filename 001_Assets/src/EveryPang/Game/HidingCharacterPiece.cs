/*
 * Hidden character piece that reveals itself once no cell in its group has a poison back. Each
 * frame the benchmark instance checks the group. When the group is clear, it sends a piece effect
 * toward the UI icon and removes the hiding, front and skin from every cell in the group.
 */
using System.Collections.Generic;
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
	public class HidingCharacterPiece : HidingBase
	{
		
		#region - Event -
		
		/// <summary>
		/// Does not call base.Update, so ObjectBase's shake effect is not run for this object.
		/// </summary>
		protected override void Update()
		{
			if(hidingInfo.IsBenchmark())
			{
				for(int i = 0; i<hidingInfo.groupCoordList.Count; ++i)
				{
					var point = hidingInfo.groupCoordList[i];
					var cell = GameStageManager.I.cellArray[point.x, point.y];
					if (cell.linkBack != null && cell.linkBack.backInfo.type == BackInfo.Type.POISON)
					{
						return;
					}
				}

				var go = Evdanix.GameObjectManager.I.CreateGameObject("Effect", nameof(CharacterPieceEffect));
				go.transform.SetParent(GameManager.I.root);
				go.transform.position = transform.position;
				go.GetComponent<CharacterPieceEffect>().Init(go.transform.position, GameUIManager.UIToWorld(GameUIManager.I.characterPieceInfo.characterPieceIcon.transform.position), Vector3.one);
					
				// Iterates over a snapshot of the coordinates; every group cell must still have a
				// linkHiding, since Destroy is called on it without a null check.
				List<Point> list = new List<Point>(hidingInfo.groupCoordList);
				for (int i = 0; i < list.Count; ++i)
				{
					var point = list[i];
					var cell = GameStageManager.I.cellArray[point.x, point.y];

					cell.linkHiding.Destroy();

					// Back은 의도하지 않은 곳에서 파괴되는것을 방지하기 위해 제외시킴

					if (cell.linkFront != null)
					{
						cell.linkFront.Destroy(true);
					}

					if (cell.linkSkin != null)
					{
						cell.linkSkin.Destroy(true);
					}
				}
			}
		}

		#endregion

		#region - Method -


		/// <summary>
		/// Hiding 정보 셋업
		/// </summary>
		public override void SetHiding(HidingInfo hiding_info)
		{
			// Unlike the base, leaves the sprite's scale, position and visibility untouched.
			hidingInfo = hiding_info.Clone() as HidingInfo;
			hidingInfo.groupCoordList = new List<Point>(hiding_info.groupCoordList);

			gameObject.SetActive(true);
		}
		#endregion
	}
}
