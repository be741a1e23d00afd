/*
 * Throws an egg straight at a target cell, spinning it one full turn on the way. On arrival, in
 * that same frame, it places an AttackEgg obstacle, spawns a placement effect, plays a sound and
 * deactivates itself. Init must run first, because it sets the path and flight time; the sprite
 * shows up 0.05 s after launch.
 */
using UnityEngine;

namespace EveryPang.Game {
public class PhoenixEggThornEffect : EnemyEffectBase
{
    public		static	float			speed = 1200f;

	public		GameObject				sprite;

    /// <summary>
    /// The block kind is fixed, so Init takes only a target cell.
    /// </summary>
    private		MyData.Data.eBlockKind	_blockKind = MyData.Data.eBlockKind.AttackEgg;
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
			float per = _stepTime / _moveTime;
			if(per < 1)
			{
                transform.position = Vector3.Lerp(_startPos, _endPos, per);
                // The spin matches progress; for example, per = 0.25 gives 90 degrees and arrival
                // gives a full 360.
                transform.rotation = Quaternion.Euler(0, 0, 360f * per);
			}
			else
			{
                transform.position = _endPos;
                transform.rotation = Quaternion.identity;

                CreateObstockObject(_blockKind, _targetCell);

				GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CreateObstockObjectEffect");
				obj.transform.SetParent(GameManager.I.root);
				obj.transform.position = _targetCell.transform.position;
				obj.SetActive(true);

				sprite.SetActive(false);

				Evdanix.GameSoundManager.I.PlaySound("FX", "obstacle-spawn");

                // There is no waiting step. Only step 0 exists, and once the object is disabled
                // nothing more happens until the next Init.
                this.gameObject.SetActive(false);
            }
			break;
		}
    }

    public void Init(Cell target_cell)
    {
        this.gameObject.SetActive(true);
        sprite.SetActive(false);

        _targetCell = target_cell;

        _startPos = this.transform.position;
        _endPos = target_cell.transform.position;

		// Speed is 1200 units per second, so a 1200-unit throw lasts 1 s. A zero distance makes
		// the first Update land at once.
		_moveTime = Vector3.Distance(_startPos, _endPos) / speed;

		// The sprite is turned off in Init and only shown after this 0.05 s delay. The method is
		// found by its string name.
		Invoke("ActiveSprite", 0.05f);

		SetStep(0);
    }

	private void ActiveSprite()
	{
		sprite.SetActive(true);
	}

	private void SetStep(int step_)
	{
		_step = step_;
		_stepTime = 0;
	}
}
}
