using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	/// <summary>보스에게 부서진 블록이 보스가 민 방향으로 날아가며 사라지는 이펙트</summary>
	public class BlockDestroyByBossEffect : MonoBehaviour
	{
		public static float moveSpeed = 800.0f;
		public static float activeTime = 0.5f;

		/// <summary>MultipleSprite</summary>
		public MultipleSprite sprite;

		private Vector3 _moveVelocity = Vector3.zero;
		private float _moveTime;

		/// <summary>업데이트</summary>
		private void Update()
		{
			transform.position += _moveVelocity * Time.deltaTime;

			_moveTime += Time.deltaTime;
			float progress = _moveTime / activeTime;
			if (progress < 1.0f)
			{
				sprite.spriteRenderer.color = Color.Lerp(Color.white, new Color(1.0f, 1.0f, 1.0f, 0.0f), progress);
			}
			else
			{
				sprite.spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				gameObject.SetActive(false);
			}
		}

		/// <summary>초기화</summary>
		public void Init(BlockInfo block_info, Vector3 dir_)
		{
			sprite.SetSprite((int)block_info.type);
			sprite.spriteRenderer.color = Color.white;

			_moveVelocity = dir_.normalized * moveSpeed;
			_moveTime = 0.0f;

			gameObject.SetActive(true);
		}
	}
}
