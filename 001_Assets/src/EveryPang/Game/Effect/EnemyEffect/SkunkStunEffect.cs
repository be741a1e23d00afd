/*
 * Plays a circular smoke animation and, half a second later, attaches a skunk stun skin to each
 * eligible cell in the list it was given. Once the animation ends it releases the list and
 * deactivates. Init stores the list, starts the animation and spawns a one-shot particle object
 * chosen by type. Update then filters and stuns cells in step 0 and waits for the animation in
 * step 1. The list is the caller's own object, not a copy, so changes here are visible to the
 * caller.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.Game {
public class SkunkStunEffect : EnemyEffectBase
{
	public		enum		Type
	{
		/// <summary>
		/// The value chooses the numeric suffix of the particle and skin object names, and the skin
		/// type offset, in CreateSkunkStun.
		/// </summary>
		STURN1, STURN2
	}

	public		Type		type;

	private		List<Cell>	_targetCellList;

	public		Animator	animator{get; protected set;}


    private		int			_step;
    private		float		_stepTime;


	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	private void Update()
	{
		_stepTime += Time.deltaTime;
		switch(_step)
		{
		case 0:
			{
				if(_stepTime >= .5f)
				{
					for(int i = 0; i < _targetCellList.Count; ++i)
					{
						Cell cell = _targetCellList[i];
						// Cells are skipped if they are locked, have no block, or hold a block
						// that is neither a match block nor a rainbow. Because of this,
						// CreateSkunkStun can rely on linkBlock being non-null.
						if(cell.IsLock() == true)
							continue;

						if(cell.linkBlock == null)
							continue;

						if(cell.linkBlock.blockInfo.IsMatchBlock() == false &&
							cell.linkBlock.blockInfo.type != BlockInfo.Type.RAINBOW)
							continue;

						CreateSkunkStun(cell);
					}

					Evdanix.GameSoundManager.I.PlaySound("FX", "game-hypnosis_add");

					SetStep(1);
				}
			}
			break;

		case 1:
			{
				float normalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
				if(normalizedTime >= 0.99f)
				{
					// Clear empties the caller's list as well, since only a reference was stored.
					_targetCellList.Clear();
					_targetCellList = null;

					gameObject.SetActive(false);
				}
			}
			break;
		}
	}

    public void Init(List<Cell> target_cell_list)
    {
        this.gameObject.SetActive(true);

		_targetCellList = target_cell_list;

		animator.Play("CircularSmoke", 0, 0);

		// (int)type + 1 gives suffix 1 for STURN1 and 2 for STURN2.
		GameObject particle_obj = Evdanix.GameObjectManager.I.CreateGameObject("Particle", string.Format("Particle_SkunkStun{0}", (int)type + 1));
		particle_obj.transform.SetParent(GameManager.I.root);
		particle_obj.transform.position = transform.position;
		particle_obj.gameObject.SetActive(true);

		SetStep(0);
    }

	private void CreateSkunkStun(Cell target_cell)
	{
		GameObject skunk_stun_obj = Evdanix.GameObjectManager.I.CreateGameObject("Object", string.Format("Skin_SkunkStun{0}", (int)type + 1));
		skunk_stun_obj.transform.SetParent(GameStageManager.I.skinRoot);
		skunk_stun_obj.transform.position = target_cell.transform.position;

		SkinInfo skin_info = new SkinInfo();
		// Adding the enum offset maps STURN1 to SKUNK_STURN1 and STURN2 to the member right after
		// it. The skin enum must therefore keep the second stun kind directly after SKUNK_STURN1.
		skin_info.type = SkinInfo.Type.SKUNK_STURN1 + (int)type;
		skin_info.level = 1;

		SkinBase skin_base = skunk_stun_obj.GetComponent<SkinBase>();
		skin_base.SetSkin(skin_info);

		target_cell.SetLinkSkin(skin_base);
		// The block's animation is refreshed after the skin is linked to the cell.
		target_cell.linkBlock.UpdateAnimation();
	}

	private void SetStep(int step_)
	{
		_step = step_;
		_stepTime = 0;
	}
}
}
