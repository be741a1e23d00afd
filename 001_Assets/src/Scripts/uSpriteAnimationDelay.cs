using System.Collections.Generic;
using UnityEngine;

// 켜지고 delay 초 뒤부터, 아틀라스에서 namePrefix 로 시작하는 스프라이트들을 이름 순으로 framesPerSecond 로 반복한다 (UISprite)
[RequireComponent(typeof(UISprite))]
public class uSpriteAnimationDelay : MonoBehaviour
{
	public float delay = 0f;
	public int framesPerSecond = 30;
	public string namePrefix = "";

	private UISprite _sprite;
	private float _time;

	void OnEnable()
	{
		if(_sprite == null)
		{
			_sprite = GetComponent<UISprite>();
		}
		_time = -delay;
	}

	void Update()
	{
		_time += Time.deltaTime;
		if(_time < 0f || _sprite.atlas == null || framesPerSecond <= 0)
		{
			return;
		}

		List<string> names = new List<string>();
		for(int i = 0; i < _sprite.atlas.spriteList.Count; ++i)
		{
			string name = _sprite.atlas.spriteList[i].name;
			if(name.StartsWith(namePrefix))
			{
				names.Add(name);
			}
		}
		if(names.Count == 0)
		{
			return;
		}
		names.Sort(System.StringComparer.Ordinal);
		_sprite.spriteName = names[(int)(_time * framesPerSecond) % names.Count];
	}
}
