/*
 * Drives a boss HP bar: Init sets the maximum and the angry threshold and fills the bar, SetHp
 * sets a target and the text, and Update walks the displayed value one point at a time toward the
 * target, rescaling the gauge each step.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
	public class BossHpObject : MonoBehaviour
	{
		public Define.BossAbility bossAbility {get;private set;}

		public MultipleSprite iconSprite;

		public SpriteRenderer hpGauge;

		public TextMesh hpText;

		int _maxHp;

		/// <summary>
		/// Icon threshold, 40% of max truncated to an int: a max of 1000 gives 400.
		/// </summary>
		int _angryHp;

		int _targetHp;

		int _currentHp;

		float _hpTime;

		void Update () 
		{
			_hpTime += Time.deltaTime;

			if(_hpTime >= 0.02f)
			{
				if(_currentHp < _targetHp)
				{
					_currentHp++;
					if(_currentHp >= _targetHp) {_currentHp = _targetHp;}
					UpdateHpGauge();
				}
				else if(_currentHp > _targetHp)
				{
					_currentHp--;
					if(_currentHp <= _targetHp) {_currentHp = _targetHp;}
					UpdateHpGauge();
				}
			}
		}

		public void Init(Define.BossAbility boss_ability, int max_hp)
		{
			bossAbility = boss_ability;
			_maxHp = max_hp;
			_angryHp = (int)(_maxHp * 0.4f);

			_targetHp = _maxHp;
			_currentHp = _maxHp;
			UpdateHpGauge();
		}

		public void SetHpDirect(int hp_)
		{
			SetHp(hp_);

			_currentHp = hp_;
			UpdateHpGauge();
		}

		public void SetHp(int hp_)
		{
			_targetHp = hp_;
			// The text shows the target at once while the bar animates; the icon test below uses
			// the displayed value, not the new target.
			hpText.text = _targetHp.ToString();

			// Sprite Change
			if(_currentHp <= _angryHp)
			{
				iconSprite.SetSprite((int)bossAbility);
			}
			else
			{
				iconSprite.SetSprite(0);
			}
		}

		void UpdateHpGauge()
		{
			float ratio = (float)_currentHp / (float)_maxHp;

			hpGauge.material.mainTextureScale = new Vector2(ratio, 1);
			hpGauge.transform.localScale = new Vector3(ratio, 1, 1);	
		}
	}
}
