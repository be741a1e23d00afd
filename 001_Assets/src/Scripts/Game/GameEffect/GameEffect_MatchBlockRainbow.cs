/*
 * Animates a removed match block spiralling into a target point and vanishing. Init records the
 * start and end points, resets the timer, picks a random spin speed and plays an animator state
 * named after the block. Each Update then orbits the sprite around the target while pulling it
 * inward, fades and shrinks it over the second half, and deactivates the object when the time is
 * up.
 */
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>매치 블록 무지개 제거 이펙트</summary>
	public class MatchBlockRainbowEffect : MonoBehaviour
	{
		/// <summary>
		/// Shared duration in seconds for every instance; Update divides elapsed time by this value
		/// to get progress.
		/// </summary>
		public static float moveTime = 0.8f;

		/// <summary>SpriteRenderer</summary>
		public SpriteRenderer spriteRenderer;
		/// <summary>애니메이션</summary>
		public Animator animator { get; private set; }

		private Vector3 _startPos = Vector3.zero;
		private Vector3 _endPos = Vector3.zero;
		private float _originalLength;
		private float _currentMoveTime;
		private float _rotateSpeed;

		/// <summary>초기화</summary>
		private void Awake()
		{
			animator = GetComponent<Animator>();
		}

		/// <summary>업데이트</summary>
		private void Update()
		{
			_currentMoveTime += Time.deltaTime;
			var progress = _currentMoveTime / moveTime;
			if (progress < 1.0f)
			{
				// Spin speed grows by 200 degrees per second every second, so the orbit speeds up
				// from the random 300 to 600 set in Init.
				_rotateSpeed += 200f * Time.deltaTime;
				transform.RotateAround(_endPos, Vector3.forward, _rotateSpeed * Time.deltaTime);

				Vector3 hypotenuse = transform.position - _endPos;
				// The remaining distance is 1 minus progress cubed: at progress 0.5 it is still
				// 87.5% of the original and at 0.9 about 27%, so most of the approach happens
				// late.
				float length = _originalLength * (1 - (progress * progress * progress));
				transform.position = _endPos + hypotenuse.normalized * length;
				// RotateAround also turns the transform, so rotation is reset to keep the sprite
				// upright while only its position orbits.
				transform.rotation = Quaternion.identity;
				
				if (progress >= 0.5f)
				{
					// Maps progress 0.5..1 onto 0..1; at progress 0.75 the sprite is half faded
					// and scaled to 0.75.
					float percent = (progress - 0.5f) / 0.5f;
					spriteRenderer.color = Color.Lerp(Color.white, new Color(1.0f, 1.0f, 1.0f, 0.0f), percent);
					transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(0.5f, 0.5f, 1.0f), percent);
				}
			}
			else
			{
				transform.position = _endPos;
				spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				gameObject.SetActive(false);
			}
		}

		/// <summary>초기화</summary>
		public void Init(BlockInfo block_info, Vector3 target_pos)
		{
			spriteRenderer.color = Color.white;
			_startPos = transform.position;
			_endPos = target_pos;
			_originalLength = Vector3.Distance(_startPos, _endPos);
			_currentMoveTime = 0.0f;

			_rotateSpeed = Util.RandomMinMax(300, 600);

			transform.localScale = Vector3.one;
			gameObject.SetActive(true);

			animator.Play(string.Format("Remove-{0}", block_info.id), 0, 0.0f);
		}
	}
}
