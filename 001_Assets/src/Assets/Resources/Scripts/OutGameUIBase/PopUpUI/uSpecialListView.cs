/*
 * Builds the special package rows, switches between a countdown timer and an empty notice, and
 * ticks the countdown every frame until the sale ends, which clears the list.
 */
using MyData.Data;
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uSpecialListView : uListViewBase
    {
        public UIGrid grid;

		public GameObject Empty;
		public GameObject Timer;
		public UILabel TimerLB;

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
			Timer.SetActive(true);
			Empty.SetActive(false);

			// The timer stays visible if any row's object is active; with no rows, or with every
			// row inactive, Empty replaces it.
			for(int i = 0; i < instanceItems.Count; i++)
            {
				if (instanceItems[i].CachedGameObject.activeSelf)
					return;
			}
			Timer.SetActive(false);
			Empty.SetActive(true);
		}

		public void UpdateItem(IListItem item)
		{
			SpecialItem citem = (SpecialItem)item;
			if (UserInfoManager.Instance.OnceInappInfo.IsBuyOnceInapp(citem.cachedTableData.package_id))
			{
				citem.SetData(null);
				grid.repositionNow = true;
			}
			for(int i = 0; i < instanceItems.Count; i++)
            {
				if (instanceItems[i].CachedGameObject.activeSelf)
					return;
            }
			Empty.SetActive(true);
		}

		private void Update()
		{
			if(instanceItems.Count > 0 && Timer.activeSelf && UserInfoManager.Instance.PackageRemainTime.EndTime > 0f)
            {
				// Seconds left are the end time minus realtime since startup, truncated: EndTime
				// 4000 at 3600.5 gives 399. Once the value goes negative, InitItem(0) empties the
				// list and hides the timer, which stops this countdown.
				int remainsec = (int)(UserInfoManager.Instance.PackageRemainTime.EndTime - Time.realtimeSinceStartup);
				if(remainsec < 0)
                {
					InitItem(0);
					return;
                }
				string time = StringLocalUtil.PackageLimitTIme(remainsec);
				TimerLB.text = time;
			}
		}
	}
}
