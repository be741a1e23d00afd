using System.Collections.Generic;

namespace EveryPang.Game
{
	// 키로 찾을 수 있는 순서 있는 목록 (list 는 넣은 순서)
	public class ListEx<TKey, TValue>
	{
		public List<TValue> list = new List<TValue>();
		private Dictionary<TKey, TValue> _dic = new Dictionary<TKey, TValue>();

		public void Add(TKey key_, TValue value_)
		{
			_dic.Add(key_, value_);
			list.Add(value_);
		}

		public void Clear()
		{
			_dic.Clear();
			list.Clear();
		}
	}
}
