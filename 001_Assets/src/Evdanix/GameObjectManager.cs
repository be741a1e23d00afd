using System.Collections.Generic;
using UnityEngine;

namespace Evdanix
{
	// 인게임 오브젝트 생성/풀: Resources/GamePlay/<folder>/<name> 프리팹을 만들고, 꺼진(SetActive(false)) 것은 다시 쓴다
	public class GameObjectManager : MonoBehaviour
	{
		public const string RESOURCE_ROOT = "GamePlay";

		protected static GameObjectManager _instance = null;

		private Dictionary<string, GameObject> _prefabDic = new Dictionary<string, GameObject>();
		private Dictionary<string, List<GameObject>> _poolDic = new Dictionary<string, List<GameObject>>();

		public static GameObjectManager I
		{
			get
			{
				if(_instance == null)
				{
					_instance = FindObjectOfType<GameObjectManager>();
					if(_instance == null)
					{
						_instance = new GameObject("GameObjectManager").AddComponent<GameObjectManager>();
					}
				}
				return _instance;
			}
		}

		void OnDestroy()
		{
			if(_instance == this)
			{
				_instance = null;
			}
		}

		public GameObject CreateGameObject(string folder_, string name_)
		{
			string path = string.Format("{0}/{1}/{2}", RESOURCE_ROOT, folder_, name_);

			List<GameObject> pool;
			if(_poolDic.TryGetValue(path, out pool) == false)
			{
				pool = new List<GameObject>();
				_poolDic.Add(path, pool);
			}

			for(int i = pool.Count - 1; i >= 0; --i)
			{
				GameObject pooled = pool[i];
				if(pooled == null)
				{
					pool.RemoveAt(i);
					continue;
				}

				if(pooled.activeSelf == false)
				{
					pooled.SetActive(true);
					return pooled;
				}
			}

			GameObject prefab;
			if(_prefabDic.TryGetValue(path, out prefab) == false)
			{
				prefab = Resources.Load<GameObject>(path);
				if(prefab == null)
				{
					Debug.LogError("GameObjectManager : no prefab " + path);
				}
				_prefabDic.Add(path, prefab);
			}

			GameObject created = Instantiate(prefab);
			created.name = name_;
			pool.Add(created);

			return created;
		}
	}
}
