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

		public SpriteRenderer spriteRenderer { get; private set; }
		public Dictionary<int, Sprite> spriteDic { get; private set; }

		void Awake()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();

			spriteDic = new Dictionary<int, Sprite>();
			for(int i = 0; i < spriteList.Count; ++i)
			{
				spriteDic[spriteList[i].id] = spriteList[i].sprite;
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
