/*
 * Drives a Spine character. While the current animation is named stand, a timer plays a one-shot
 * action animation every 5.0 to 9.9 seconds. Completion events return the character to the wait
 * animation after any non-looping animation, or after a looping one passes its requested loop
 * count. Start subscribes to the Complete event and OnDestroy unsubscribes.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace EveryPang.Game
{
	/// <summary>게임 동물 객체</summary>
	public class GameAnimalBase : MonoBehaviour
	{
		public SpriteRenderer shadow; // 그림자

		/// <summary>대기 에니메이션</summary>
		public string waitAnimationName { get; private set; }
		/// <summary>스파인 에니메이션</summary>
		public SkeletonAnimation skeletonAnimation { get; private set; }
		/// <summary>메시 렌더러</summary>
		public MeshRenderer meshRenderer { get; private set; }
		private float _actionTime;
		private float _currentActionTime;

		/// <summary>
		/// A value of 0, which the two-argument PlayAnimation passes, or any value below it, lets a
		/// looping animation run without a limit.
		/// </summary>
		private int _loopCount = -1;

		/// <summary>초기화</summary>
		private void Awake()
		{
			skeletonAnimation = GetComponent<SkeletonAnimation>();
			meshRenderer = GetComponent<MeshRenderer>();
			waitAnimationName = "stand";
		}

		/// <summary>초기화</summary>
		private void Start()
		{
			// The handler is subscribed in Start, so it only sees completions after the first
			// frame.
			skeletonAnimation.state.Complete += OnAnimationComplete;
			InitActionTime();
		}

		/// <summary>메모리 해제</summary>
		private void OnDestroy()
		{
			skeletonAnimation.state.Complete -= OnAnimationComplete;
		}

		/// <summary>업데이트</summary>
		private void Update()
		{
			// The name is compared with "stand" directly, so the action timer does not run if
			// SetWaitAnimationName set a different wait animation.
			if (skeletonAnimation.AnimationName == "stand")
			{
				_currentActionTime += Time.deltaTime;
				if (_currentActionTime >= _actionTime)
				{
					PlayAnimation("action", false);
					InitActionTime();
				}
			}
		}

		/// <summary>액션 시간 초기화</summary>
		private void InitActionTime()
		{
			// Random.Range with integers excludes the maximum, so this gives 50 to 99 tenths,
			// which is 5.0 to 9.9 seconds.
			_actionTime = Random.Range(50, 100) * 0.1f;
			_currentActionTime = 0.0f;
		}

		/// <summary>애니메이션 정보를 수정한다</summary>
		public void PlayAnimation(string animation_name, bool loop_, int loop_count)
		{
			skeletonAnimation.state.SetAnimation(0, animation_name, loop_);
			_loopCount = loop_count;
		}

		/// <summary>애니메이션 정보를 수정한다</summary>
		public void PlayAnimation(string animation_name, bool loop_)
		{
			PlayAnimation(animation_name, loop_, 0);
		}

		/// <summary>대기 애니메이션을 루프로 보여준다</summary>
		public void PlayWaitAnimation()
		{
			PlayAnimation(waitAnimationName, true);
		}

		/// <summary>애니메이션 완료 이벤트를 처리한다</summary>
		private void OnAnimationComplete(Spine.AnimationState state_, int track_index, int loop_count)
		{
			TrackEntry trackEntry = state_.GetCurrent(track_index);
			// Any non-looping animation returns to the looping wait animation when it finishes.
			if (false == trackEntry.Loop)
			{
				PlayAnimation(waitAnimationName, true);
			}
			else
			{
				if (_loopCount > 0)
				{
					// With a positive limit, the wait animation resumes once the loop count from
					// the event exceeds _loopCount.
					if (loop_count > _loopCount)
					{
						PlayAnimation(waitAnimationName, true);
					}
				}
			}
		}

		/// <summary>대기 상태 애니메이션의 이름을 설정한다</summary>
		public void SetWaitAnimationName(string wait_animation_name)
		{
			waitAnimationName = wait_animation_name;
		}
	}
}
