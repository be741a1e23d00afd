/*
 * A collectible piece block. When it waits on an OUT cell with no front or skin object and no
 * protection, it sends an effect flying toward the character-piece icon and removes itself;
 * elsewhere it acts like a normal block. IsStop treats it as moving while on an OUT cell, and the
 * directional Destroy leaves it in place.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class BlockCharacterPiece : BlockBase
	{
		protected override void Update_Wait()
		{
			if(state != State.WAIT)
				return;

			if(linkCell != null && linkCell.cellInfo.type == CellInfo.Type.OUT && linkCell.linkFront == null && linkCell.linkSkin == null && linkCell.isProtection == false)
			{
				GameObject eff = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CharacterPieceEffect");
				eff.transform.SetParent(GameManager.I.root);
				eff.transform.position = transform.position;
				eff.GetComponent<CharacterPieceEffect>().Init(	eff.transform.position, 
																GameUIManager.UIToWorld(GameUIManager.I.characterPieceInfo.characterPieceIcon.transform.position), 
																Vector3.one);

				Remove();
			}
			else
			{
				base.Update_Wait();
			}
		}

		public override bool IsStop()
		{
			if(linkCell.linkFront != null)
				return true;

			if(linkCell.linkSkin != null)
				return true;

			if(linkCell.cellInfo.type == CellInfo.Type.OUT)
				return false;

			return base.IsStop();
		}

		public override void	Destroy(Vector3 dir_)
		{
		}
	}
}
