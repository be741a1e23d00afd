/*
 * Base for item effects. It keeps a count of how many instances are currently active, caches the
 * Animator, and provides the Init and SetStep used to restart a subclass's step machine. Init
 * replays the "Item" animation, clears targetCell, plays the item sound and returns to step 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.Game {
public class ItemEffectBase : MonoBehaviour
{
    /// <summary>
    /// Goes up in OnEnable and down in OnDisable, so it counts the item effects active right now.
    /// Overrides of those methods must call base to keep the count right.
    /// </summary>
    private static		int				_totalCount = 0;
	public static       int             totalCount {
		get { return _totalCount; }
		private set		{ _totalCount = value; }
	}

	/// <summary>
	/// Static and shared by every item effect. Subclasses skip the cells in it and add the cell
	/// they pick, so two effects do not choose the same cell.
	/// </summary>
	public static       List<Cell>      targetCellList = new List<Cell>();

	public		Animator		animator{get; protected set;}

	public		Cell			targetCell{get; protected set;}

	protected	int				_step;
	protected	float			_stepTime;


	protected virtual void Awake()
	{
		animator = GetComponent<Animator>();
	}

    protected virtual void OnEnable()
    {
        _totalCount++;
    }

    protected virtual void OnDisable()
    {
        _totalCount--;
    }

	public virtual void Init()
	{
		gameObject.SetActive(true);

		animator.Play("Item", 0, 0);

		targetCell = null;

		Evdanix.GameSoundManager.I.PlaySound("FX", "item-use");

		SetStep(0);
	}

	protected void SetStep(int step_)
	{
		_step = step_;
		_stepTime = 0f;
	}
}
}
