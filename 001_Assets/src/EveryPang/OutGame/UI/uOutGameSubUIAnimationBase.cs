/*
 * Sub-screen version of the popup animation base, with the same state lookup and end-of-state
 * polling. The animation names come from the inspector, and nothing here plays them on open or
 * close, so a subclass must call PlayAnimation and override the end hooks, which have empty
 * bodies.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
	public class uOutGameSubUIAnimationBase : uOutGameSubUIBase
	{
		public class AnimEndCallBackData
		{
			public AnimEndCallBackData(string layername, string animname, Action<string> endcallback)
			{
				_layerName = layername;
				_animationName = animname;
				// Full-path hash of "Base Layer." plus the state name; the Animator state must sit
				// on the base layer under exactly this name to match.
				_stateID = Animator.StringToHash(_layerName + animname);
				CheckEndcall = endcallback;
			}

			public string _layerName
			{
				get;
				protected set;
			}

			public string _animationName
			{
				get;
				protected set;
			}

			public int _stateID
			{
				get;
				private set;
			}

			public Action<string> CheckEndcall
			{ 
				get; 
				private set; 
			}
		}

		public Animator _anim;
		
		public string _openAnimationName;
		public string _closeAnimationName;

		protected Dictionary<string, AnimEndCallBackData> _animCallBackTable = new Dictionary<string, AnimEndCallBackData>();

		protected virtual void Awake()
		{
			InitAnimatorCallBack();
		}

		protected virtual void InitAnimatorCallBack()
		{
			if(_anim == null)
			{
				_anim = GetComponent<Animator>();

				if(_anim == null)
				{
					return;
				}
			}

			// Dictionary.Add throws on a duplicate key, so the open and close names must differ.
			_animCallBackTable.Clear();

			// An empty name gets no entry, so PlayAnimation with it starts the state but no end
			// callback.
			if(!string.IsNullOrEmpty(_openAnimationName))
			{
				_animCallBackTable.Add(_openAnimationName, new AnimEndCallBackData("Base Layer.", _openAnimationName, AnimationEndCallback));
			}

			if(!string.IsNullOrEmpty(_closeAnimationName))
			{
				_animCallBackTable.Add(_closeAnimationName, new AnimEndCallBackData("Base Layer.", _closeAnimationName, AnimationEndCallback));
			}
		}

		protected virtual void PlayAnimation(string name)
		{
			_anim.Play (name, 0, 0.0f);

			if(_animCallBackTable.ContainsKey(name) == true)
			{
				StartCoroutine(CheckCurrentState(_animCallBackTable[name]));
			}
		}

		protected virtual IEnumerator CheckCurrentState(AnimEndCallBackData data)
		{	
			// Waits for the end of the frame so the Play call has taken effect before the state is
			// read.
			yield return new WaitForEndOfFrame ();
			
			var stateinfo = _anim.GetCurrentAnimatorStateInfo(0);
			
			if(stateinfo.fullPathHash == data._stateID)
			{
				// Waits (1 - normalizedTime) times length; e.g. halfway through a 1 s clip waits
				// 0.5 s.
				yield return new WaitForSeconds( (1.0f - _anim.GetCurrentAnimatorStateInfo(0).normalizedTime ) * _anim.GetCurrentAnimatorStateInfo(0).length);
			}
			else
			{
				int checkcount = 0;
				
				// Rechecks at the end of each of up to five more frames, waiting out the remainder
				// on each match.
				while(++checkcount <= 5)
				{
					yield return new WaitForEndOfFrame();
					
					stateinfo = _anim.GetCurrentAnimatorStateInfo(0);
					
					if(stateinfo.fullPathHash == data._stateID)
					{
						yield return new WaitForSeconds( (1.0f - _anim.GetCurrentAnimatorStateInfo(0).normalizedTime ) * _anim.GetCurrentAnimatorStateInfo(0).length);
					}
				}
			}
			
			// Runs even if the state never matched.
			if(data.CheckEndcall != null)
			{
				data.CheckEndcall(data._animationName);
			}
		}

		protected virtual void AnimationEndCallback(string animationname)
		{
			if(animationname == _openAnimationName)
			{
				OnOpenAnimationEnd();
			}
			else if(animationname == _closeAnimationName)
			{
				OnCloseAnimationEnd();
			}
		}

		protected virtual void OnOpenAnimationEnd()
		{

		}

		protected virtual void OnCloseAnimationEnd()
		{

		}
	}
}
