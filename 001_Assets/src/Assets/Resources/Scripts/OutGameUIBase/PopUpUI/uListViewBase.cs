/*
 * Base for list views: holds the row prefab, the created rows and a per-row callback; InitItem
 * does nothing here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EveryPang.OutGame
{
	public class uListViewBase : MonoBehaviour
	{
		public UIScrollView scrollview;

		public GameObject listItemPrefab;

		public Action<IListItem, int> InstancePerDel { get; set; }

		protected List<IListItem> instanceItems = new List<IListItem>();

		public virtual void InitItem(int count){ }
	}
}
