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

	// 아틀라스와 namePrefix 로 고른 스프라이트 이름 (둘 중 하나가 바뀔 때만 다시 고른다)
	private UIAtlas _namesAtlas;
	private string _namesPrefix;
	private List<string> _names = new List<string>();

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

		if(_namesAtlas != _sprite.atlas || _namesPrefix != namePrefix)
		{
			_namesAtlas = _sprite.atlas;
			_namesPrefix = namePrefix;
			_names.Clear();
			for(int i = 0; i < _namesAtlas.spriteList.Count; ++i)
			{
				string name = _namesAtlas.spriteList[i].name;
				if(name.StartsWith(namePrefix))
				{
					_names.Add(name);
				}
			}
			_names.Sort(System.StringComparer.Ordinal);
		}
		if(_names.Count == 0)
		{
			return;
		}
		_sprite.spriteName = _names[(int)(_time * framesPerSecond) % _names.Count];
	}
}
