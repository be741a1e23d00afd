using System;
using System.Collections.Generic;
using UnityEngine;

// 번호(id)로 스프라이트를 바꾸는 NGUI UI2DSprite
[RequireComponent(typeof(UI2DSprite))]
public class MultipleNGUI2DSprite : MonoBehaviour
{
	[Serializable]
	public class SpriteData
	{
		public int id;
		public Sprite sprite;
	}

	public List<SpriteData> spriteList = new List<SpriteData>();

	private UI2DSprite _ui2DSprite;

	// 꺼진 채로 쓰일 수도 있어서 (Awake 전) 처음 쓸 때 찾는다
	public UI2DSprite ui2DSprite
	{
		get
		{
			if(_ui2DSprite == null)
			{
				_ui2DSprite = GetComponent<UI2DSprite>();
			}
			return _ui2DSprite;
		}
	}

	public void SetSprite(int id_)
	{
		SpriteData data = spriteList.Find(s => s.id == id_);
		if(data != null)
		{
			ui2DSprite.sprite2D = data.sprite;
		}
	}
}
