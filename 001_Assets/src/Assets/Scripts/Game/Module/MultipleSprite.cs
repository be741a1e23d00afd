using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evdanix
{
	// 번호(id)로 스프라이트를 바꾸는 SpriteRenderer
	[RequireComponent(typeof(SpriteRenderer))]
	public class MultipleSprite : MonoBehaviour
	{
		[Serializable]
		public class SpriteData
		{
			public int id;
			public Sprite sprite;
		}

		public List<SpriteData> spriteList = new List<SpriteData>();

		private SpriteRenderer _spriteRenderer;
		private Dictionary<int, Sprite> _spriteDic;

		// 꺼진 채로 쓰일 수도 있어서 (Awake 전) 처음 쓸 때 찾는다
		public SpriteRenderer spriteRenderer
		{
			get
			{
				if(_spriteRenderer == null)
				{
					_spriteRenderer = GetComponent<SpriteRenderer>();
				}
				return _spriteRenderer;
			}
		}

		public Dictionary<int, Sprite> spriteDic
		{
			get
			{
				if(_spriteDic == null)
				{
					_spriteDic = new Dictionary<int, Sprite>();
					for(int i = 0; i < spriteList.Count; ++i)
					{
						_spriteDic[spriteList[i].id] = spriteList[i].sprite;
					}
				}
				return _spriteDic;
			}
		}

		public void SetSprite(int id_)
		{
			Sprite sprite;
			if(spriteDic.TryGetValue(id_, out sprite))
			{
				spriteRenderer.sprite = sprite;
			}
		}
	}
}
