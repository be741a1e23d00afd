/*
 * Replaces all ruby rows with count fresh prefab instances under the grid. Old rows are detached
 * before their deferred destroy, each new row goes to InstancePerDel, and the grid is flagged to
 * re-layout on its next update.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uRubyListView : uListViewBase
    {
        public UIGrid grid;

		public override void InitItem(int count)
		{
			if (instanceItems.Count > 0)
			{
				for (int i = instanceItems.Count - 1; i >= 0; i--)
				{
					instanceItems[i].CachedGameObject.transform.parent = null;
					GameObject.Destroy(instanceItems[i].CachedGameObject);
				}
				instanceItems.Clear();
			}
			for(int i = 0; i < count; i++)
			{
				IListItem item = NGUITools.AddChild(grid.gameObject, listItemPrefab).GetComponent<IListItem>();
				instanceItems.Add(item);
				if (InstancePerDel != null)
					InstancePerDel(item, i);
			}
			grid.repositionNow = true;
		}
    }
}
