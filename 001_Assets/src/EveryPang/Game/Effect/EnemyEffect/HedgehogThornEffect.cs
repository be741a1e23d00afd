/*
 * Flies a thorn in a straight line from where it stands to a target cell. On arrival it places an
 * obstacle block of the given kind there, spawns a placement effect and plays a sound. It then
 * stays alive until its trail particles have died out. Init must run first, because it sets the
 * path, flight time and facing. After that Update runs two steps: step 0 moves the thorn and step
 * 1 waits for the particles.
 */
using UnityEngine;

namespace EveryPang.Game {
public class HedgehogThornEffect : EnemyEffectBase
{
    /// <summary>
    /// Flight speed in units per second, shared by every instance; for example, a 600-unit trip
    /// takes 600 / 1200 = 0.5 s.
    /// </summary>
    public		static	float			speed = 1200f;

	public		GameObject				sprite;
	public		ParticleSystem			particleEffect;

    private		MyData.Data.eBlockKind	_blockKind;
    private		Cell					_targetCell;

    private		float					_moveTime;

    private		Vector3					_startPos = Vector3.zero;
    private		Vector3					_endPos = Vector3.zero;

    private		int						_step;
    private		float					_stepTime;

    private void Update()
    {
		_stepTime += Time.deltaTime;
		switch(_step)
		{
		case 0:
			// Fraction of the flight done so far. For example, 0.25 s into a 0.5 s flight gives
			// 0.5, which puts the thorn halfway between start and end.
			float per = _stepTime / _moveTime;
			if(per < 1)
			{
				transform.position = Vector3.Lerp(_startPos, _endPos, per);
			}
			else
			{
				transform.position = _endPos;

                CreateObstockObject(_blockKind, _targetCell);

				GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CreateObstockObjectEffect");
				obj.transform.SetParent(GameManager.I.root);
				obj.transform.position = _targetCell.transform.position;
				obj.SetActive(true);

				sprite.SetActive(false);

				Evdanix.GameSoundManager.I.PlaySound("FX", "obstacle-spawn");

				SetStep(1);
			}
			break;

		case 1:
			// The object is deactivated only once every emitted particle has expired, so the trail
			// is not cut off when the obstacle appears.
			if(particleEffect.particleCount == 0)
				gameObject.SetActive(false);
			break;
		}

    }

    public void Init(MyData.Data.eBlockKind block_kind, Cell target_cell)
    {
        this.gameObject.SetActive(true);
        sprite.SetActive(false);
		// The particles stay paused, and the sprite hidden, until ActiveSprite runs 0.05 s later.
		particleEffect.Pause();

        _blockKind = block_kind;
        _targetCell = target_cell;


        _startPos = this.transform.position;
        _endPos = target_cell.transform.position;

		// If the thorn already sits on the target, this is zero and per is never below 1, so the
		// first Update lands at once.
		_moveTime = Vector3.Distance(_startPos, _endPos) / speed;

		Vector3 dir = _endPos - _startPos;
		float angle = Evdanix.Util.ContAngle(Vector3.up, dir.normalized);
		// Negating the angle for rightward flights makes the sign of the Z rotation follow the
		// horizontal direction of travel.
		if(dir.x > 0)
			angle *= -1;
		this.transform.rotation = Quaternion.Euler(0, 0, angle);

		// Invoke finds the method by its string name, so renaming ActiveSprite breaks this delayed
		// call silently.
		Invoke("ActiveSprite", 0.05f);

		SetStep(0);
    }

	private void ActiveSprite()
	{
		sprite.SetActive(true);
		particleEffect.Play();
	}

	private void SetStep(int step_)
	{
		_step = step_;
		_stepTime = 0;
	}
}
}
