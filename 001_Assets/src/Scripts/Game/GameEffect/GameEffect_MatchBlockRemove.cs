/*
 * Throws a removed match block upward at a slight random angle and lets gravity pull it down. Init
 * sets the sprite frame, launch velocity and animation, and Update integrates the motion each
 * frame. The sprite fades over the last half of a fixed 0.8-second lifetime, and then the object
 * deactivates.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>매치 블록 제거 이펙트</summary>
	public class MatchBlockRemoveEffect : MonoBehaviour
	{
		public static float moveSpeed = 500.0f;
		public static float gravity = 2500.0f;

		/// <summary>MultipleSprite</summary>
		public MultipleSprite sprite;
		/// <summary>애니메이션</summary>
		public Animator animator { get; private set; }

		protected Vector3 _moveVelocity = Vector3.zero;
		private float _moveTime;

		/// <summary>초기화</summary>
		private void Awake()
		{
			animator = GetComponent<Animator>();
		}

		/// <summary>업데이트</summary>
		private void Update()
		{
			var position = transform.position;
			position += _moveVelocity * Time.deltaTime;
			transform.position = position;

			// Velocity changes after the position update, so the first frame moves at the full
			// launch speed.
			_moveVelocity += Vector3.down * gravity * Time.deltaTime;

			_moveTime += Time.deltaTime;
			// The lifetime is fixed at 0.8 seconds and does not depend on moveSpeed or gravity.
			var progress = _moveTime / 0.8f;
			if (progress < 1.0f)
			{
				if (progress >= 0.5f)
				{
					float percent = (progress - 0.5f) / 0.5f;
					sprite.spriteRenderer.color = Color.Lerp(Color.white, new Color(1.0f, 1.0f, 1.0f, 0.0f), percent);
				}
			}
			else
			{
				sprite.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				gameObject.SetActive(false);
			}
		}

		/// <summary>초기화</summary>
		public void Init(BlockInfo block_info)
		{
			sprite.SetSprite((int)block_info.type);

			sprite.spriteRenderer.color = Color.white;

			// The x component between -0.5 and 0.5 against y of 1 tilts the launch at most about
			// 27 degrees off vertical; normalizing then gives a speed of 500 in any direction.
			_moveVelocity = new Vector3(Util.RandomMinMax(-5, 5) * 0.1f, 1, 0);
			_moveVelocity = _moveVelocity.normalized * moveSpeed;

			_moveTime = 0.0f;

			gameObject.SetActive(true);

			animator.Play(string.Format("Remove-{0}", block_info.id), 0, 0.0f);
		}
	}
}
