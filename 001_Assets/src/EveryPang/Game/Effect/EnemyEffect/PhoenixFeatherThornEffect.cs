/*
 * Launches a feather that flies to a target cell and grows to 1.5 times its size on the way. On
 * arrival it plays a vertical or horizontal thorn animation. After 0.2 s it clears three cells in
 * that line, turns on a particle effect and plays a sound. The object then waits for the animation
 * to end and for all particles to expire before deactivating. Init picks the line at random and
 * sets up the flight; Update moves through steps 0 to 3 in order.
 */
using UnityEngine;

namespace EveryPang.Game {
public class PhoenixFeatherThornEffect : EnemyEffectBase
{
	public		enum		LineType
	{
		NONE, VERTICAL, HORIZONTAL
	}

	/// <summary>
	/// This is slower than the other thorns; a 500-unit flight takes 0.5 s.
	/// </summary>
	public		static	float			speed = 1000f;

	public		GameObject				sprite;
	public		ParticleSystem			particleEffect;

	public		Animator				animator{get; protected set;}

	public		LineType				lineType{get; protected set;}

	private		Cell					_targetCell;

	private		float					_moveTime;

	private		Vector3					_startPos = Vector3.zero;
	private		Vector3					_endPos = Vector3.zero;
	private		Vector3					_dir = Vector3.zero;


	private		int						_step;
	private		float					_stepTime;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	private void Update()
	{
		_stepTime += Time.deltaTime;
		switch(_step)
		{
		case 0: // move
			{
				float per = _stepTime / _moveTime;
				if(per < 1)
				{
					transform.position = Vector3.Lerp(_startPos, _endPos, per);
					// The sprite grows from 1 to 1.5; for example, per = 0.5 gives a scale of
					// 1.25.
					sprite.transform.localScale = Vector3.one + new Vector3(0.5f * per, 0.5f * per, 0);
				}
				else
				{
					transform.position = _endPos;
					// Snaps to the end scale, so a frame that overshoots per = 1 still lands
					// exactly at 1.5.
					sprite.transform.localScale = new Vector3(1.5f, 1.5f, 1);
					transform.rotation = Quaternion.identity;

					sprite.SetActive(false);

					if(lineType == PhoenixFeatherThornEffect.LineType.VERTICAL)
						animator.Play("ThornVertical", 0, 0);
					else
						animator.Play("ThornHorizontal", 0, 0);


					SetStep(1);
				}
			}
			break;

		case 1: // effect
			{
				if(_stepTime >= 0.2f)
				{
					// lineType is always VERTICAL or HORIZONTAL after Init, so exactly one of the
					// two checks passes and three cells are hit, centred on the target.
					for(int i = -1; i <= 1; ++i)
					{
						if(lineType == LineType.VERTICAL)
							RemoveObject(_targetCell.GetNearCell(0, i), 0.5f);

						if(lineType == LineType.HORIZONTAL)
							RemoveObject(_targetCell.GetNearCell(i, 0), 0.5f);
					}

					// The particle object was disabled in Init, so the particles appear only at
					// impact.
					particleEffect.gameObject.SetActive(true);

					Evdanix.GameSoundManager.I.PlaySound("FX", "obstacle-spawn");

					SetStep(2);
				}
			}
			break;

		case 2:
			{
				float normalizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
				if(normalizedTime >= 0.99f)
				{
					SetStep(3);
				}
			}
			break;

		case 3:
			{
				if(particleEffect.particleCount == 0)
				{
					gameObject.SetActive(false);
				}
			}
			break;
		}
	}

    public void Init(Cell target_cell)
    {
        this.gameObject.SetActive(true);
        sprite.SetActive(true);
		// Hidden here so that particles left over from an earlier run do not show during the
		// flight.
		particleEffect.gameObject.SetActive(false);

        _targetCell = target_cell;

        _startPos = this.transform.position;
        _endPos = target_cell.transform.position;
		_dir = _endPos - _startPos;

		_moveTime = Vector3.Distance(_startPos, _endPos) / speed;

		// Reset because a finished run leaves the sprite at 1.5. Without this, a reused object
		// would start its flight already enlarged.
		sprite.transform.localScale = Vector3.one;

		float angle = Evdanix.Util.ContAngle(Vector3.up, _dir.normalized);
		if(_dir.x > 0)
			angle *= -1;
		this.transform.rotation = Quaternion.Euler(0, 0, angle);

		// Values below 50 pick VERTICAL and the rest pick HORIZONTAL.
		if(Evdanix.Util.GetPercent() < 50)
			lineType = LineType.VERTICAL;
		else
			lineType = LineType.HORIZONTAL;

		SetStep(0);
    }

	private void SetStep(int step_)
	{
		_step = step_;
		_stepTime = 0;
	}
}
}
