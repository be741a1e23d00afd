/*
 * Lobs a projectile from a start point to an end point along a spline. The flight always takes one
 * second: the projectile doubles in size at midflight and spins 540 degrees. On landing it places
 * an obstacle at the target cell, with the block kind and level taken from the turret data, then
 * spawns a placement effect, plays a sound and deactivates. Init chooses the sprite frame and
 * block kind and builds the four control points. Update has no steps and simply checks the elapsed
 * fraction each frame.
 */
using UnityEngine;

namespace EveryPang.Game {
public class TurretThornEffect : EnemyEffectBase
{
	public		Evdanix.MultipleSprite	sprite;

	private		MyData.Data.eBlockKind		_blockKind;
	private		Cell						_targetCell;

	private		float				_moveTime;

	/// <summary>
	/// [1] and [2] are the actual start and end. [0] and [3] are points placed well below them and
	/// passed to GetSplineCurve as the outer controls that shape the arc.
	/// </summary>
	private		Vector3[]			_movePoints = new Vector3[4];

	private		float				_angle;

	private		int					_obstockBlockLevel = 1;

	private void Update()
	{
		_moveTime += Time.deltaTime;
		// Dividing by 1.0 fixes the flight at one second, whatever the distance.
		float per = _moveTime / 1.0f;
		if(per < 1)
		{
			transform.position = Evdanix.Util.GetSplineCurve(_movePoints[0], _movePoints[1], _movePoints[2], _movePoints[3], per);
			// Scale rises from 1 to 2 over the first half and falls back over the second. For
			// example, per = 0.25 and per = 0.75 both give 1.5.
			if(per < 0.5f)
				transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(2, 2, 1), per / 0.5f);
			else
				transform.localScale = Vector3.Lerp(new Vector3(2, 2, 1), Vector3.one, (per - 0.5f) / 0.5f);

			// The spin is negative when the end lies to the right of the start. At arrival the
			// magnitude is 540 degrees, which is one and a half turns.
			_angle = (_movePoints[1].x < _movePoints[2].x) ? -per * 540f : per * 540f;
			transform.localRotation = Quaternion.Euler(0, 0, _angle);
		}
		else
		{
			transform.position = _movePoints[3];
			transform.localScale = Vector3.one;

            CreateObstockObject(_blockKind, _targetCell, _obstockBlockLevel);

			GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "CreateObstockObjectEffect");
			obj.transform.SetParent(GameManager.I.root);
			obj.transform.position = _targetCell.transform.position;
			obj.SetActive(true);

			Evdanix.GameSoundManager.I.PlaySound("FX", "obstacle-spawn");

			gameObject.SetActive(false);
		}
	}

	public void Init(DummyInfo dummy_info, Cell target_cell, Vector3 start_pos, Vector3 end_pos)
	{
		// The enum's integer value is used directly as the sprite index, so sprite frames must
		// follow the order of TurretType.
		sprite.SetSprite((int)dummy_info.turretType);

		switch(dummy_info.turretType)
		{
		case DummyInfo.TurretType.ROCKS: _blockKind = MyData.Data.eBlockKind.Rocks; break;
		case DummyInfo.TurretType.ICE: _blockKind = MyData.Data.eBlockKind.Ice; break;
		// Any turret type other than ROCKS or ICE gives the None kind.
		default: _blockKind = MyData.Data.eBlockKind.None; break;
		}
		_obstockBlockLevel = dummy_info.obstockBlockLevel;
		_targetCell = target_cell;

		transform.position = start_pos;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;

		// The first control point is randomised each launch: 50 to 500 units left of the start and
		// 2000 to 3000 units below it.
		_movePoints[0] = start_pos + new Vector3(-Evdanix.Util.RandomMinMax(50, 500), -Evdanix.Util.RandomMinMax(2000, 3000), 0);
		_movePoints[1] = start_pos;
		_movePoints[2] = end_pos;
		// The last control point sits a fixed 2000 units below the end.
		_movePoints[3] = end_pos + new Vector3(0, -2000, 0);
		_moveTime = 0;
		_angle = 0;

		gameObject.SetActive(true);
	}
}
}
