using System;
using System.Collections.Generic;
using UnityEngine;

// 번호(id)로 스프라이트 이름을 바꾸는 NGUI UISprite
[RequireComponent(typeof(UISprite))]
public class MultipleNGUISprite : MonoBehaviour
{
	[Serializable]
	public class SpriteData
	{
		public int id;
		public string spriteName;
	}

	public List<SpriteData> spriteList = new List<SpriteData>();

	private UISprite _uiSprite;

	// 꺼진 채로 쓰일 수도 있어서 (Awake 전) 처음 쓸 때 찾는다
	public UISprite uiSprite
	{
		get
		{
			if(_uiSprite == null)
			{
				_uiSprite = GetComponent<UISprite>();
			}
			return _uiSprite;
		}
	}

	public void SetSprite(int id_)
	{
		SpriteData data = spriteList.Find(s => s.id == id_);
		if(data != null)
		{
			uiSprite.spriteName = data.spriteName;
		}
	}
}
