using System.Collections.Generic;

namespace EveryPang.Game
{
	// 이름(키)을 붙여 넣는 순서 있는 목록 (list 는 넣은 순서, 키로 찾는 곳은 없다)
	public class ListEx<TKey, TValue>
	{
		public List<TValue> list = new List<TValue>();

		public void Add(TKey key_, TValue value_)
		{
			list.Add(value_);
		}

		public void Clear()
		{
			list.Clear();
		}
	}
}
