/*
 * Base class for timed in-game messages that appear, optionally hide themselves after a delay, and
 * can be skipped by button or escape key. Enable stores the visible state, resets the timer and
 * step, and activates the object when showing. The four lifecycle hooks lock or unlock child
 * buttons and toggles and finally deactivate the object; nothing in this class calls them.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UIMessageBase : EscapeKeyProcess
	{
		/// <summary>
		/// Seconds before the message hides itself; zero or less keeps it up until it is skipped or
		/// hidden.
		/// </summary>
		public float activeTime;
		public bool isSkip;
		
		protected float _currentActiveTime;
		
		protected int _step;
		protected float _stepTime;
		
		public Animator animator { get; protected set; }
		public bool isEnable { get; protected set; }
		public bool isEnableSelectable { get; protected set; }
		
		protected virtual void Awake()	
		{
			animator = GetComponent<Animator>();
		}
		
		protected override void Update()
		{
			base.Update();
			
			// The timer runs only while the message is shown and activeTime is positive; the
			// timeout goes through Enable(false), and the object is deactivated later in
			// DisableEnd.
			if(isEnable && activeTime > 0.0f)
			{
				_currentActiveTime += Time.deltaTime;
				
				if(_currentActiveTime >= activeTime)
				{
					Enable(false);
				}
			}
		}
		
		protected override void OnEscapeClick()
		{
			// Escape is ignored while the message's controls are locked.
			if(!isEnableSelectable)
				return;
			
			OnSkipButtonDown();
		}
		
		public void OnSkipButtonDown()
		{
			if(!isEnable)
				return;
			
			if(!isEnableSelectable)
				return;
			
			// With isSkip false, neither the button nor escape can dismiss the message.
			if(!isSkip)
				return;
			
			Enable(false);
		}
		
		protected virtual void EnableStart()
		{
			EnableSelectable(false);
		}
		
		protected virtual void EnableEnd()
		{
			EnableSelectable(true);
		}
		
		protected virtual void DisableStart()
		{
			EnableSelectable(false);
		}
		
		protected virtual void DisableEnd()
		{
			gameObject.SetActive(false);
		}
		
		public virtual void Enable(bool enable_)
		{
			isEnable = enable_;
			
			_currentActiveTime = 0.0f;
			
			// Hiding also resets the step and the timer, but the object stays active until
			// DisableEnd.
			SetStep(0);
			
			if(isEnable)
			{
				gameObject.SetActive(true);
			}
		}
		
		public void EnableSelectable(bool enable_)
		{
			// Only active children are found, because GetComponentsInChildren skips inactive
			// objects by default.
			UIButton[] buttons = GetComponentsInChildren<UIButton>();
			for(int i=0; i<buttons.Length; ++i)
			{
				buttons[i].enabled = enable_;
			}
			
			UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
			for(int i=0; i<toggles.Length; ++i)
			{
				toggles[i].enabled = enable_;
			}
			
			isEnableSelectable = enable_;
		}
		
		protected void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0.0f;
		}
	}
}
