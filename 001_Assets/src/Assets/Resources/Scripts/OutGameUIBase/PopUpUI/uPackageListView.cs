/*
 * Builds the package rows straight from the product set table, choosing the monthly or plain
 * prefab by product id and skipping products that the user's purchase state excludes, then lays
 * out the table.
 */
using MyData.Data;
using UnityEngine;


namespace EveryPang.OutGame
{
    public class uPackageListView : uListViewBase
    {
        public GameObject monthlyPackageItemPrefab;
        public UITable table;

        public override void InitItem(int count)
        {
            IListItem item;
			mst_product_set[] arTable = DataManager.Getmst_product_sets();
            // Old rows are detached before Destroy because Unity destroys objects only at the end
            // of the frame; if they stayed parented, table.Reposition below would still lay them
            // out.
            if (instanceItems.Count > 0)
            {
                for (int i = instanceItems.Count - 1; i >= 0; i--)
                {
                    instanceItems[i].CachedGameObject.transform.parent = null;
                    UnityEngine.Object.Destroy(instanceItems[i].CachedGameObject);
                }
                instanceItems.Clear();
            }
            for (int i = 0; i < count; ++i)
            {
                // Rows come from the first count entries of the full table, and InstancePerDel
                // receives the table index i.
                int productId = arTable[i].product_id;

                if (productId > 510000)
                {
                    if (UserInfoManager.Instance.MonthlyInfo.IsAlreadyBuy())
                    {
                        if (productId == 510101 && UserInfoManager.Instance.MonthlyInfo.cachedMonthlyData.end_time_2 != -1)
                            continue;
                        else if (productId == 510102 && UserInfoManager.Instance.MonthlyInfo.cachedMonthlyData.end_time != -1)
                            continue;
                    }
                    item = NGUITools.AddChild(table.gameObject, monthlyPackageItemPrefab).GetComponent<IListItem>();
                    ((MonthlyPackageItem)item).SetData(arTable[i]);
                    
                }
                else
                {
                    // A once-only product already bought is skipped unless it is an all-time item:
                    // a bought 500205 stays, while a bought id outside that set is dropped.
                    if (UserInfoManager.Instance.UserInfo.onceInappInfo.IsBuyOnceInapp(productId) && isAllTimeSellItem(productId) == false)
                        continue;
                    item = NGUITools.AddChild(table.gameObject, listItemPrefab).GetComponent<IListItem>();
                    ((PackageItem)item).SetData(arTable[i], isAllTimeSellItem(productId));
                }
                instanceItems.Add(item);
				if (InstancePerDel != null)
					InstancePerDel(item, i);
			}
            table.Reposition();
        }

		/// <summary>
		/// Returns true for exactly the seven ids 500205 through 500211.
		/// </summary>
		public static bool isAllTimeSellItem(int productId)
		{
			if(productId == 500205 || productId == 500206 || productId == 500207
				|| productId == 500208 || productId == 500209 || productId == 500210 || productId == 500211)
			{
				return true;
			}
			return false;
		}
	}
}
