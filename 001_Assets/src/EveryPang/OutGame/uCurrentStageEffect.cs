/*
 * Places this object at a world position and loops a pulse on a UI widget: over effectDuration_
 * seconds the widget scales from 1 to stageBounceEffectSize_ while its alpha follows alphaCurve_,
 * then it waits effectDelay_ and repeats. StartEffect stops any running pulse first, and the loop
 * never ends on its own. Setting the serialized test flag starts one at the origin.
 */
using UnityEngine;

using System.Collections;
using System;

namespace EveryPang.OutGame
{
	public class uCurrentStageEffect : MonoBehaviour
	{
		[SerializeField]
		bool TEST_IsStartEffect_ = false;

		[SerializeField] AnimationCurve alphaCurve_;

		[SerializeField] UIWidget       stageChangeEffect_;

		[SerializeField] float stageBounceEffectSize_   = 1.2f;
		[SerializeField] float effectDuration_          = 1.0f;
		[SerializeField] float effectDelay_             = 1.0f;
		Action onEffectEnd_                             = null;

		void Awake()
		{
			// Hidden until the first StartEffect.
			stageChangeEffect_.gameObject.SetActive( false );
		}

		public void StartEffect( Vector3 _worldPos )
		{
			gameObject.SetActive( true );
			gameObject.transform.position = _worldPos;

			if( co_ != null )
			{
				StopCoroutine( co_ );
			}
			co_ = StartCoroutine( Co_StartEffect() );
		}
		
		Coroutine co_ = null;

		IEnumerator Co_StartEffect()
		{
			stageChangeEffect_.gameObject.SetActive( true );

			Color originColor = stageChangeEffect_.color;
			float startTime   = Time.time;

			while( true )
			{
				float passedTime = Time.time - startTime;
				// rate can pass 1 on the last frame; Vector3.Lerp clamps the scale at the bounce
				// size, while the curve is evaluated past 1.
				float rate       = passedTime / effectDuration_;

				stageChangeEffect_.transform.localScale = Vector3.Lerp( Vector3.one, Vector3.one * stageBounceEffectSize_, rate );
				stageChangeEffect_.color = new Color( originColor.r, originColor.g, originColor.b, alphaCurve_.Evaluate( rate ) );

				if( rate >= 1.0f )
				{
					yield return new WaitForSeconds( effectDelay_ );
					// Resetting the start after the delay restarts from scale 1; duration 1 and
					// delay 1 give about a two-second cycle.
					startTime = Time.time;
				}

				yield return null;
			}
		}


		void Update()
		{
			if( TEST_IsStartEffect_ )
			{
				TEST_IsStartEffect_ = false;

				StartEffect( Vector3.zero );
			}
		}
	}
}
