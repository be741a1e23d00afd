/*
 * Base for board objects linked to a cell, holding their level, sprite, destroy rules and link.
 * SubLevel is the damage path: it refuses hits at level 0 or on a protected cell, plays the
 * destroy effect, lowers the level, and then either shakes the sprite or destroys the object.
 * Destroy clears the cell slot matching objectType and deactivates the object.
 * GetNormalDestroyKind and GetSpecialDestroyKind resolve INHERITANCE by borrowing the kind from
 * another object in the same cell.
 */
using UnityEngine;
using Evdanix;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
	public class ObjectBase : MonoBehaviour
	{
		#region - Enum -

		public enum DestroyType
		{
			NORMAL,
			SPECIAL
		}

		public enum DestroyKind
		{
			DISABLE,
			DIRECT,
			INDIRECT,
			INHERITANCE,
			CUTOFF,
			CONDITIONAL_INDIRECT,
			/// <summary>
			/// Shares DISABLE's value, so the two cannot be told apart at run time.
			/// </summary>
			NONE = DISABLE,	// 이전 버전의 이름
		}	

		#endregion

		#region - Variable -

		public MultipleSprite sprite;

		public DestroyKind normalDestroyKind;
		public DestroyKind specialDestroyKind;

		/// <summary>
		/// When true, each accepted hit marks the linked cell as protected, and SubLevel refuses
		/// hits while its cell is protected.
		/// </summary>
		public bool enableProtection;

		/// <summary>
		/// _shakeEffectActiveTime measures the whole 0.2 s shake; _shakeEffectTime measures the
		/// time since the last jitter.
		/// </summary>
		protected bool _shakeEffect;
		protected float _shakeEffectTime;
		protected float _shakeEffectActiveTime;

		/// <summary>
		/// Resting sprite position captured on Awake; the shake offsets from it and restores it.
		/// </summary>
		protected Vector3 _originalSpritePosition = Vector3.zero;
		/// <summary>
		/// Last non-null linked cell coordinate, kept after the object is unlinked.
		/// </summary>
		protected Point _lastLinkCellCoord = Point.Zero();

		#endregion

		#region - Property -

		/// <summary>
		/// 블럭 종류
		/// </summary>
		public ObjectType objectType { get; protected set; }

		/// <summary>
		/// 연결되어 있는 셀
		/// </summary>
		public Cell linkCell { get; protected set; }

		/// <summary>
		/// 레벨
		/// </summary>
		public int level { get; protected set; }

		/// <summary>
		/// 간접블록
		/// </summary>
		public BlockInfo.Type conditionalIndirectBlockType { get; protected set; }

		/// <summary>
		/// Hide Character(Cat) Piece
		/// </summary>
		public bool hideCharacterPiece { get; protected set; }

		#endregion

		#region - Event -

		protected virtual void Awake()
		{
			_originalSpritePosition = sprite.transform.localPosition;
		}

		protected virtual void OnEnable()
		{

		}

		protected virtual void OnDisable()
		{

		}

		protected virtual void Update()
		{
			Update_ShakeEffect();
		}

		#endregion

		#region - Method -

		/// <summary>
		/// 흔들림효과
		/// </summary>
		private void Update_ShakeEffect()
		{
			if (_shakeEffect == false)
				return;

			// At 60 frames per second the shake lasts about 12 frames and jitters about every
			// fourth frame by a Util.RandomMinMax(-5, 5) offset on x and y; after 0.2 s the sprite
			// is put back and shaking stops.
			_shakeEffectActiveTime += Time.deltaTime;
			if (_shakeEffectActiveTime < 0.2f)
			{
				float value = 0.06f;

				_shakeEffectTime += Time.deltaTime;
				if (_shakeEffectTime >= value)
				{
					sprite.transform.localPosition = _originalSpritePosition + new Vector3(Util.RandomMinMax(-5, 5), Util.RandomMinMax(-5, 5), 0.0f);
					// Subtracts the interval instead of zeroing, so leftover time carries into the
					// next jitter.
					_shakeEffectTime -= value;
				}
			}
			else
			{
				sprite.transform.localPosition = _originalSpritePosition;

				SetShakeEffect(false);
			}
		}

		/// <summary>
		/// 셋업
		/// </summary>
		public virtual void SetLevel(int level_)
		{
			level = level_;

			// A level with no sprite entry keeps showing the previous sprite.
			if (sprite.spriteDic.ContainsKey(level))
			{
				sprite.SetSprite(level);
			}
		}
		
		/// <summary>
		/// 레벨 소모
		/// </summary>
		public virtual bool SubLevel(int sub_)
		{
			// Block은 Back처럼 레벨 0에 체크하면 안됨 (Block Material에서 사용하지 않아도 파괴되는 버그가 있었음)
			if (level == 0)
			{
				return false;
			}

			if (linkCell != null && linkCell.isProtection)
				return false;

			// Protection is set before the level drops, and only when the object is linked.
			if (enableProtection && linkCell != null)
				linkCell.SetProtection(true);

			// The effect plays on every accepted hit, not only the final one.
			CreateDestroyEffect();

			// The level can go negative before the clamp: level 2 hit for 3 becomes -1, is clamped
			// to 0, and the object is destroyed.
			SetLevel(level - sub_);
			if (level <= 0)
			{
				level = 0;
				// Captured before Destroy clears this object's slot in the cell, so the block
				// remaining in that cell can still be refreshed.
				var linkCell = this.linkCell;
				// A hidden character piece is released on the final hit: an effect heads to the UI
				// icon and the flag is cleared.
				if(hideCharacterPiece)
				{
					var go = Evdanix.GameObjectManager.I.CreateGameObject("Effect", nameof(CharacterPieceEffect));
					go.transform.SetParent(GameManager.I.root);
					go.transform.position = transform.position;
					go.GetComponent<CharacterPieceEffect>().Init(go.transform.position, GameUIManager.UIToWorld(GameUIManager.I.characterPieceInfo.characterPieceIcon.transform.position), Vector3.one);

					HideCharacterPiece(false);
				}
				Destroy(true);
				if (linkCell != null && linkCell.linkBlock != null)
				{
					linkCell.linkBlock.UpdateAnimation();
				}
			}
			else
			{
				// Only an object that survives the hit shakes.
				SetShakeEffect(true);
			}

			return true;
		}
		
		/// <summary>
		/// 일밤적인 파괴 방법
		/// </summary>
		public DestroyKind GetNormalDestroyKind()
		{
			// INHERITANCE is resolved one step only: a front borrows from its cell's skin, else
			// block, else dummy; a skin borrows from block, else dummy. The borrowed value is
			// returned as is, even if it is INHERITANCE itself, and with no link or no match the
			// object's own value is returned.
			if (normalDestroyKind == DestroyKind.INHERITANCE && linkCell != null)
			{
				if (objectType == ObjectType.FRONT)
				{
					if (linkCell.linkSkin != null)
					{
						return linkCell.linkSkin.normalDestroyKind;
					}
					else if (linkCell.linkBlock != null)
					{
						return linkCell.linkBlock.normalDestroyKind;
					}
					else if (linkCell.linkDummy != null)
					{
						return linkCell.linkDummy.normalDestroyKind;
					}
				}
				else if (objectType == ObjectType.SKIN)
				{
					if (linkCell.linkBlock != null)
					{
						return linkCell.linkBlock.normalDestroyKind;
					}
					else if (linkCell.linkDummy != null)
					{
						return linkCell.linkDummy.normalDestroyKind;
					}
				}
			}
			
			return normalDestroyKind;
		}
		
		/// <summary>
		/// 특수한 파괴 방법
		/// </summary>
		public DestroyKind GetSpecialDestroyKind()
		{
			// Same resolution as GetNormalDestroyKind, using the special kinds.
			if (specialDestroyKind == DestroyKind.INHERITANCE && linkCell != null)
			{
				if (objectType == ObjectType.FRONT)
				{
					if (linkCell.linkSkin != null)
					{
						return linkCell.linkSkin.specialDestroyKind;
					}
					else if (linkCell.linkBlock != null)
					{
						return linkCell.linkBlock.specialDestroyKind;
					}
					else if (linkCell.linkDummy != null)
					{
						return linkCell.linkDummy.specialDestroyKind;
					}
				}
				else if (objectType == ObjectType.SKIN)
				{
					if (linkCell.linkBlock != null)
					{
						return linkCell.linkBlock.specialDestroyKind;
					}
					else if (linkCell.linkDummy != null)
					{
						return linkCell.linkDummy.specialDestroyKind;
					}
				}
			}

			return specialDestroyKind;
		}

		public virtual void SetLinkCell(Cell link_cell)
		{
			linkCell = link_cell;

			if(linkCell != null)
			{
				// Unlinking with null leaves the previous coordinate in place.
				_lastLinkCellCoord = linkCell.coord;
			}
		}

		public virtual void CreateDestroyEffect()
		{

		}

		public virtual bool IsStop()
		{
			return true;
		}

		public virtual void SetShakeEffect(bool shake_effect)
		{
			// Turning the shake on resets both timers, so each new hit restarts a full 0.2 s
			// shake.
			_shakeEffect = shake_effect;
			_shakeEffectActiveTime = 0.0f;
			_shakeEffectTime = 0.0f;
		}

		public virtual void Destroy(bool effect_)
		{
			if (effect_)
			{
				CreateDestroyEffect();
			}

			Destroy();
		}

		public virtual void Destroy()
		{
			// Each object type clears its own slot in the linked cell; BOSS also passes true to
			// SetLinkBoss. Unmatched types are only deactivated.
			switch (objectType)
			{
				case ObjectType.BLOCK:
				if (linkCell != null)
				{
					linkCell.SetLinkBlock(null);
				}
				break;

				case ObjectType.DUMMY:
				if (linkCell != null)
				{
					linkCell.SetLinkDummy(null);
				}
				break;

				case ObjectType.FRONT:
				if (linkCell != null)
				{
					linkCell.SetLinkFront(null);
				}
				break;

				case ObjectType.HIDING:
				if (linkCell != null)
				{
					linkCell.SetLinkHiding(null);
				}
				break;

				case ObjectType.BACK:
				if (linkCell != null)
				{
					linkCell.SetLinkBack(null);
				}
				break;

				case ObjectType.SKIN:
				if (linkCell != null)
				{
					linkCell.SetLinkSkin(null);
				}
				break;

				case ObjectType.BOSS:
				if (linkCell != null)
				{
					linkCell.SetLinkBoss(null, true);
				}
				break;

				case ObjectType.DEVICE:
				if (linkCell != null)
				{
					linkCell.SetLinkDevice(null);
				}
				break;
			}

			// Deactivating triggers Unity's OnDisable on this object's components.
			gameObject.SetActive(false);
		}

		public virtual void HideCharacterPiece(bool hide_)
		{
			// SubLevel checks this flag when the level reaches zero and releases the piece.
			hideCharacterPiece = hide_;
		}
		#endregion
	}
}
