using System;
using System.Collections.Generic;
using UnityEngine;

// 켜지면 spriteList 의 스프라이트를 frameRate 로 한 번 돌리고 onEnd 를 부른다 (UISprite)
[RequireComponent(typeof(UISprite))]
public class NGUISpriteAnimation : MonoBehaviour
{
	public int frameRate = 30;
	public List<string> spriteList = new List<string>();

	public Action<int> onChangeFrame;
	public Action onEnd;

	public bool isPlay { get; private set; }

	private UISprite _sprite;
	private float _time;
	private int _frame;

	void OnEnable()
	{
		if(_sprite == null)
		{
			_sprite = GetComponent<UISprite>();
		}
		_time = 0f;
		_frame = -1;
		isPlay = true;
	}

	void OnDisable()
	{
		isPlay = false;
	}

	void Update()
	{
		if(isPlay == false)
		{
			return;
		}

		_time += Time.deltaTime;
		int frame = frameRate > 0 ? (int)(_time * frameRate) : spriteList.Count;
		if(frame >= spriteList.Count)
		{
			isPlay = false;
			if(onEnd != null)
			{
				onEnd();
			}
			return;
		}

		while(_frame < frame)
		{
			_frame++;
			_sprite.spriteName = spriteList[_frame];
			if(onChangeFrame != null)
			{
				onChangeFrame(_frame);
			}
		}
	}
}
