/*
 * Sends a beam from a start cell to an end cell in fixed steps, stretching its tail as it goes and
 * spawning a trail particle about every 0.1 seconds. On arrival it may give the end cell's match
 * block a special type based on the carried block info, selects that block, spawns a hit effect
 * and plays a sound, then deactivates. The static totalCount goes up in OnEnable and down in
 * OnDisable, so it counts the beams that are currently active.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>무지개 이펙트</summary>
	public class RainbowEffectObject : MonoBehaviour
	{
		/// <summary>
		/// Speed in units per second shared by all beams; a 520-unit path takes 0.52 seconds.
		/// </summary>
		public static float moveSpeed = 1000.0f;
		
		public Transform head; // Head
		public Transform tail; // Tail

		public static int totalCount { get; private set; }
		public Cell startCell { get; private set; }
		public Cell endCell { get; private set; }
		public BlockInfo blockInfo { get; private set; }

		private Vector3 _direction = Vector3.zero;
		private float _moveDistance;
		private float _currentDistance;
		private float _tailScale;
		private float _createParticleTime;

		/// <summary>OnEnable</summary>
		protected virtual void OnEnable()
		{
			totalCount++;
		}

		/// <summary>OnDisable</summary>
		protected virtual void OnDisable()
		{
			totalCount--;
		}

		/// <summary>업데이트</summary>
		private void FixedUpdate()
		{
			FixedUpdate_Move();
			FixedUpdate_Particle();
		}

		/// <summary>이동 업데이트</summary>
		private void FixedUpdate_Move()
		{
			Vector3 position = transform.position;
			float moveDistance = RainbowEffectObject.moveSpeed * Time.fixedDeltaTime;
			position += _direction * moveDistance;

			// Accumulated step lengths; progress is this total divided by the straight-line
			// distance measured in Init.
			_currentDistance += moveDistance;

			var progress = _currentDistance / _moveDistance;
			if (progress < 1.0f)
			{
				// Position is interpolated between the cells' current positions, so the beam
				// follows the cells if they move.
				transform.position = Vector3.Lerp(startCell.transform.position, endCell.transform.position, progress);
				// The tail grows from zero height to _tailScale; on a 520-unit path, progress 0.5
				// gives a y-scale of 4.
				tail.localScale = Vector3.Lerp(new Vector3(1, 0, 1), new Vector3(1, _tailScale, 1), progress / (1.0f));
			}
			else
			{
				transform.position = endCell.transform.position;
				tail.localScale = new Vector3(1, _tailScale, 1);

				// The sound plays whenever the end cell holds a block, even when blockInfo is null
				// or the block has no BlockMatch component.
				if (endCell.linkBlock != null)
				{
					if (blockInfo != null)
					{
						BlockMatch blockMatch = endCell.linkBlock.GetComponent<BlockMatch>();
						if (blockMatch != null)
						{
							// An upgrade only happens when the target block has no special. A
							// horizontal or vertical carrier gives vertical when Util.GetPercent()
							// is below 50 and horizontal otherwise. Any other carrier special
							// leaves the block unchanged.
							if (blockMatch.blockInfo.special == BlockInfo.Special.NONE)
							{
								if (blockInfo.special == BlockInfo.Special.BIG)
								{
									blockMatch.SetSpecial(BlockInfo.Special.BIG);
								}
								else if (blockInfo.special == BlockInfo.Special.HORIZONTAL || blockInfo.special == BlockInfo.Special.VERTICAL)
								{
									if (Util.GetPercent() < 50.0f)
									{
										blockMatch.SetSpecial(BlockInfo.Special.VERTICAL);
									}
									else
									{
										blockMatch.SetSpecial(BlockInfo.Special.HORIZONTAL);
									}
								}
								else if (blockInfo.special == BlockInfo.Special.BUTTERFLY)
								{
									blockMatch.SetSpecial(BlockInfo.Special.BUTTERFLY);
								}
							}

							// Select is skipped when the cell has a front or a skin object linked.
							if (endCell.linkFront == null && endCell.linkSkin == null)
							{
								endCell.linkBlock.Select();
							}

							var effectRainbow = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-Special_Rainbow");
							effectRainbow.transform.SetParent(GameManager.I.root);
							effectRainbow.transform.position = transform.position;
							effectRainbow.SetActive(true);
						}
					}
					
					GameSoundManager.I.PlaySound("FX", "gem-special");
				}

				gameObject.SetActive(false);
			}
		}

		/// <summary>파티클 업데이트</summary>
		private void FixedUpdate_Particle()
		{
			_createParticleTime += Time.fixedDeltaTime;
			// The timer is reset to zero rather than reduced, so the spawn interval rounds up to a
			// whole number of fixed steps.
			if (_createParticleTime >= 0.1f)
			{
				_createParticleTime = 0.0f;
                var particle = GameObjectManager.I.CreateGameObject("Particle", "Particle_RainbowEffect");
                particle.transform.SetParent(GameManager.I.root);
                particle.transform.position = transform.position;
                particle.transform.rotation = transform.rotation;
                particle.GetComponent<ParticleEffectObject>().Play();
			}
		}

		/// <summary>초기화</summary>
		public void Init(Cell start_cell, Cell end_cell, BlockInfo block_info)
		{
			// Activating first raises totalCount through OnEnable before any fields are set.
			gameObject.SetActive(true);

			startCell = start_cell;
			endCell = end_cell;
			blockInfo = block_info;

			Vector3 direction = endCell.transform.position - startCell.transform.position;
			// The angle from the up axis is negated when the target lies to the right, because a
			// positive z rotation turns the up axis to the left.
			float angle = Evdanix.Util.ContAngle(Vector3.up, direction.normalized);
			if (direction.x > 0)
			{
				angle *= -1;
			}
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
			transform.position = startCell.transform.position;
			tail.localScale = new Vector3(1, 0, 1);
			_direction = direction.normalized;
			_moveDistance = Vector3.Distance(Vector3.zero, direction);
			_currentDistance = 0.0f;
			// Full tail scale is the path length divided by 65; for example, 130 units gives 2.
			_tailScale = _moveDistance / 65.0f;
			_createParticleTime = 0.0f;
		}
	}
}
