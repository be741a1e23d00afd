/*
 * Pulses the turn counter when FiveTurnBelowEffect is called: over 0.4 s the label grows to double
 * size and turns red while the warning sprite fades in, then all three reverse, and at the end the
 * label and sprite are reset.
 */
using UnityEngine;

namespace EveryPang.Game
{
	public class UITurnInfo : MonoBehaviour
	{
		public UISprite warningEffect;
		public UILabel turnLabel;

		public bool enableEffect { get; private set; }

		private float _effectTime;
		private Color _turnLabelColor = Color.white;


		private void Awake()
		{
			// The label's starting color is captured so that each pulse returns to it.
			_turnLabelColor = turnLabel.color;
		}

		private void Update()
		{
			if(!enableEffect)
			{
				return;
			}

			_effectTime += Time.deltaTime;

			// The first half of the 0.4 s grows the label and the second half shrinks it; at 0.1 s
			// the progress is 0.25, the half progress is 0.5, and the scale is 1.5.
			float progress = _effectTime / 0.4f;
			if(progress < 0.5f)
			{
				float seconndProgerss = progress / 0.5f;
				turnLabel.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(2f, 2f, 1f), seconndProgerss);
				turnLabel.color = Color.Lerp(_turnLabelColor, Color.red, seconndProgerss);

				warningEffect.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, seconndProgerss);
			}
			else if(progress < 1f)
			{
				float seconndProgerss = (progress - 0.5f) / 0.5f;
				turnLabel.transform.localScale = Vector3.Lerp(new Vector3(2f, 2f, 1f), Vector3.one, seconndProgerss);
				turnLabel.color = Color.Lerp(Color.red, _turnLabelColor, seconndProgerss);

				warningEffect.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), seconndProgerss);
			}
			else
			{
				turnLabel.transform.localScale = Vector3.one;
				turnLabel.color = _turnLabelColor;

				warningEffect.gameObject.SetActive(false);
				warningEffect.color = new Color(1f, 1f, 1f, 0f);

				enableEffect = false;
			}
		}


		public void FiveTurnBelowEffect()
		{
			// Calling again during a pulse restarts it from the beginning.
			enableEffect = true;
			_effectTime = 0f;

			warningEffect.gameObject.SetActive(true);
			warningEffect.color = new Color(1f, 1f, 1f, 0f);
		}
	}
}
