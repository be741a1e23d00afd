/*
 * Bobs a tutorial NPC sprite up and down without end: Update moves it from y 0 to 10 over 0.8
 * seconds, then back over another 0.8. When ignoreTimeScale is set it uses RealTime.deltaTime
 * instead of Time.deltaTime. SetType shows the sprite frame whose index equals the enum value.
 */
namespace EveryPang
{
	using UnityEngine;
	using System;

	public class UITutorialNpc : MonoBehaviour 
	{
		public MultipleNGUI2DSprite sprite;
		public Type type;
		public bool ignoreTimeScale = false;

		public  enum Type
		{
			FRONT = 0,
			SIDE = 1,
		}
		private int _step;
		private float _stepTime = 0;

		void Start()
		{
			SetType (type);
		}
		public void SetType(Type type_)
		{
			type = type_;
			sprite.SetSprite ((int)type);
		}

		void Update()
		{		
			if (ignoreTimeScale == false) 
			{	
				_stepTime += Time.deltaTime;
			}
			else
			{
				_stepTime += RealTime.deltaTime; 
			}

			switch (_step) 
			{
			case 0:		
				{
					// Example: at 0.4 seconds value is 0.5 and the sprite sits at y 5. Once value
					// reaches 1, the position snaps to the end point and SetStep switches
					// direction.
					float value = _stepTime / 0.8f;
					if (value < 1.0f) {
						sprite.transform.localPosition = Vector3.Lerp (new Vector3(0, 0), new Vector3(0, 10), value);
					} else {
						sprite.transform.localPosition = new Vector3 (0, 10);
						SetStep (1);
					}
				}
				break;
			case 1:
				{
					float value = _stepTime / 0.8f;
					if (value < 1.0f) {
						sprite.transform.localPosition = Vector3.Lerp (new Vector3(0, 10), new Vector3(0, 0), value);
					} else {
						sprite.transform.localPosition = new Vector3 (0, 0);
						SetStep (0);
					}
				}
				break;
			}
		}
		/// <summary>
		/// Resets the timer so each leg starts from zero; any time past 0.8 seconds is dropped.
		/// </summary>
		void SetStep(int step_)
		{
			_step = step_;
			_stepTime = 0;
		}
	}

}
