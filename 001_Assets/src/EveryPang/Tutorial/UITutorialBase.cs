namespace EveryPang
{
	using UnityEngine;

	// 인게임 튜토리얼 (Common/Tutorial/UITutorial-N) 기본: 애니메이션형은 애니메이션이 끝나면 끝난다
	public class UITutorialBase : MonoBehaviour
	{
		public enum Type
		{
			ANIMATION,
			IMAGE,
		}

		public Type type;
		public int tutorialId;
		public int textId;

		public bool endTutorial { get; protected set; }

		protected Animator _animator;

		public virtual void Init()
		{
			endTutorial = false;
			_animator = GetComponent<Animator>();
		}

		protected virtual void LateUpdate()
		{
			if (type != Type.ANIMATION || endTutorial || _animator == null)
				return;

			if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
			{
				endTutorial = true;
			}
		}
	}
}
