/*
 * Keeps the player's item counts in a table keyed by item_midx, plus the list of items picked
 * before entering a stage. The SetItemTable overloads load or overwrite counts, and the AddItem
 * overloads apply deltas. GetItemInfo returns one entry, or null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame {
    /// <summary>
    /// 유저의 아이템 정보
    /// </summary>
    public class UserItemInfo {
        //인게임 진입전 사용할 아이템들 정보
        public List<item_info> readySelectItemList = new List<item_info>();

        private Dictionary<int, item_info> userItemTable = new Dictionary<int, item_info>();

        #region << User Item Function >>
        /// <summary>
        /// Rebuilds the table from scratch and sums repeated ids into the first stored object, e.g.
        /// vol 2 and vol 3 for id 5 give one entry with vol 5.
        /// </summary>
        public void SetItemTable(item_info[] items) {
            userItemTable.Clear();
            for (int i = 0, max = items.Length; i < max; i++) {
                if (userItemTable.ContainsKey(items[i].item_midx)) {
                    userItemTable[items[i].item_midx].vol += items[i].vol;
                }
                else {
                    userItemTable.Add(items[i].item_midx, items[i]);
                }
            }
        }

        /// <summary>
        /// An existing count is replaced, not increased, and a new entry is stored even when its
        /// count is zero.
        /// </summary>
        public void SetItemTable(item_info item) {
            if (userItemTable.ContainsKey(item.item_midx)) {
                userItemTable[item.item_midx].vol = item.vol;
            }
            else {
                userItemTable.Add(item.item_midx, item);
            }
        }

        public void SetItemTable(int itemidx, int itemcount) {
            item_info item = new item_info();
            item.item_midx = itemidx;
            item.vol = itemcount;

            SetItemTable(item);
        }

        public void AddItem(get_goods_info[] _getGoodsInfo) {
            for (int i = 0; i < _getGoodsInfo.Length; i++) {
                // For Item goods, goods_price carries the item id and goods_vol carries the count.
                if (_getGoodsInfo[i].goods_type != (int)eGoodsType.Item) continue;
                AddItem(_getGoodsInfo[i].goods_price, _getGoodsInfo[i].goods_vol);
            }            
        }

        public void AddItem(int itemidx, int itemcount) {
            item_info item = new item_info();
            item.item_midx = itemidx;
            item.vol = itemcount;

            AddItem(item);
        }

        public void AddItem(item_info item) {
            if (userItemTable.ContainsKey(item.item_midx)) {
                userItemTable[item.item_midx].vol += item.vol;
            }
            else {
                // A new id needs a positive count, while an existing entry takes any delta and
                // stays in the table even at zero or below.
                if (item.vol > 0) userItemTable.Add(item.item_midx, item);
            }
        }

        public item_info GetItemInfo(int itemidx) {
            if (userItemTable.ContainsKey(itemidx) == false) {
                return null;
            }

            return userItemTable[itemidx];
        }

        public void SetReadySelectItemList(List<int> itemidlist) {
            readySelectItemList.Clear();

            // Repeated ids become separate entries, each with vol 1.
            for (int i = 0; i < itemidlist.Count; i++) {
                item_info itemInfo = new item_info();
                itemInfo.vol = 1;
                itemInfo.item_midx = itemidlist[i];

                readySelectItemList.Add(itemInfo);
            }
        }

        public item_info[] GetReadySelectItemList() {
            return readySelectItemList.ToArray();
        }

        #endregion
    }
}
