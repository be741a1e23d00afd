/*
 * Feeds one of three character lists into an infinite scroll view with four items per row. Each
 * setter clears all cached lists, keeps only its own, computes the row count and registers
 * OnUpdateScrollView, which fills one row's four CharacterItemSet slots at a time. Slots take data
 * from whichever list is set. Owned character info is resolved to its master entry, puzzle master
 * entries are paired with the user's puzzle info, and plain master entries are passed alone. Slots
 * past the end are left empty.
 */
using UnityEngine;
using System;
using MyData.Data;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    public class CharacterScrollView : MonoBehaviour
    {
        /// <summary>
        /// After any setter only one of these three lists is non-null; OnUpdateScrollView tests
        /// them in this order.
        /// </summary>
        List<char_info> cachedCharInfoList = new List<char_info>();
        List<mst_character> cachedTableInfos;
        List<mst_character> cachedPuzzleTableInfoList;

        int TotalCount = 0;
        int CalcTotalCount = 0;
        public InfiniteScrollViewControl scrollView;
        Action<IListItem> ItemClickDel;

        public void SetCharacterData(List<char_info> charinfos, Action<IListItem> clickdel = null)
        {
            // Unlike the other two setters, a null list returns without logging and keeps the
            // previous data.
            if (charinfos == null)
            {
                return;
            }

            cachedPuzzleTableInfoList = null;
            cachedCharInfoList = null;
            cachedTableInfos = null;

            ItemClickDel = clickdel;
            cachedCharInfoList = charinfos;

            TotalCount = cachedCharInfoList.Count;
            // Four items per row: 10 items give 2.5, rounded up to 3 rows.
            CalcTotalCount = Mathf.CeilToInt(TotalCount * 0.25f);

            scrollView.SetClassItemUpdateDel(OnUpdateScrollView);
            // At least four rows are built, so an empty list still yields four rows of empty
            // slots.
            scrollView.Init(null, CalcTotalCount < 4 ? 4 : CalcTotalCount);//\uCD5C\uC18C 4\uC904\uC740 \uC2A4\uD06C\uB864 \uB418\uC57C \uD55C\uB2E4
            // Scrolling turns on only from four real rows, which means 13 or more items; 12 items
            // give 3 rows and a fixed view.
            scrollView.ScrollView_.enabled = CalcTotalCount > 3;
        }

        public void SetCharacterData(List<mst_character> tableinfos, Action<IListItem> clickdel = null)
        {
            if(tableinfos == null)
            {
                Debug.Log("is null");
                return;
            }

            cachedPuzzleTableInfoList = null;
            cachedCharInfoList = null;
            cachedTableInfos = null;

            ItemClickDel = clickdel;
            cachedTableInfos = tableinfos;

            TotalCount = cachedTableInfos.Count;
            CalcTotalCount = Mathf.CeilToInt(TotalCount * 0.25f);

            scrollView.SetClassItemUpdateDel(OnUpdateScrollView);
            scrollView.Init(null, CalcTotalCount < 4 ? 4 : CalcTotalCount);//\uCD5C\uC18C 4\uC904\uC740 \uC2A4\uD06C\uB864 \uB418\uC57C \uD55C\uB2E4
            scrollView.ScrollView_.enabled = CalcTotalCount > 3;
        }

        public void SetCharacterPuzzleData(List<mst_character> tableinfos, Action<IListItem> clickdel = null)
        {
            if (tableinfos == null)
            {
                Debug.Log("is null");
                return;
            }
            cachedPuzzleTableInfoList = null;
            cachedCharInfoList = null;
            cachedTableInfos = null;

            ItemClickDel = clickdel;
            cachedPuzzleTableInfoList = tableinfos;

            TotalCount = cachedPuzzleTableInfoList.Count;
            CalcTotalCount = Mathf.CeilToInt(TotalCount * 0.25f);


            scrollView.SetClassItemUpdateDel(OnUpdateScrollView);
            scrollView.Init(null, CalcTotalCount < 4 ? 4 : CalcTotalCount);//\uCD5C\uC18C 4\uC904\uC740 \uC2A4\uD06C\uB864 \uB418\uC57C \uD55C\uB2E4
            scrollView.ScrollView_.enabled = CalcTotalCount > 3;
        }

        void OnUpdateScrollView(IListItem _initScrollViewElement, int _index)
        {
            // A negative row index marks an element with no row, which is hidden.
            if (_index < 0)
            {
                Debug.Log(_index + "_" + _initScrollViewElement.CachedGameObject.name);
                _initScrollViewElement.CachedGameObject.SetActive(false);
                return;
            }


            _initScrollViewElement.CachedGameObject.name = _index.ToString();
            _initScrollViewElement.CachedGameObject.SetActive(true);
            mst_character cachedTable = null;
            char_info cachedChar = null;

            // Every scroll element is expected to be a CharacterItemSet, and each item is passed
            // with its slot i from 0 to 3.
            var classItem = _initScrollViewElement as CharacterItemSet;

            // Row 2 covers items 8 to 11 in slots 0 to 3.
            for (int i = 0, itemindex = _index * 4; itemindex <= (_index * 4 + 3); ++i, ++itemindex)
            {
                cachedTable = null;
                cachedChar = null;

                if (cachedCharInfoList != null && cachedCharInfoList.Count > itemindex)
                {
                    cachedChar = cachedCharInfoList[itemindex];
                    // A null entry still fills the slot, with both the table entry and the info
                    // null.
                    if (cachedChar != null)
                    {
                        cachedTable = DataManager.Getmst_character(cachedChar.char_midx);
                    }

                    classItem.SetData(cachedTable, cachedChar, i);
                }
                else if (cachedPuzzleTableInfoList != null && cachedPuzzleTableInfoList.Count > itemindex)
                {
                    cachedTable = cachedPuzzleTableInfoList[itemindex];

                    // Looks up the user's puzzle entry by master id; the list entry must not be
                    // null here.
                    classItem.SetData(cachedTable, UserInfoManager.Instance.UserInfo.characterPuzzleInfo.SearchCharInfoFromIdx(cachedTable.id), i);
                }
                else if (cachedTableInfos != null && cachedTableInfos.Count > itemindex)
                {
                    cachedTable = cachedTableInfos[itemindex];
                    classItem.SetData(cachedTable, i);
                }
                else
                {
                    // Past the end of the active list the slot is set empty.
                    classItem.SetData(null, i);
                }

                // The click delegate, which may be null, is assigned again for each slot.
                classItem.clickDel = ItemClickDel;
            }
        }
    }
}
