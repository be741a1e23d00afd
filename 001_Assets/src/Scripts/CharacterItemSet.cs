/*
 * Holds a row of CharacterItem cells and fills one cell per call, by index. All cells share one
 * click callback, and a cell with no data is deactivated instead of being reset.
 */
using System;

using UnityEngine;

namespace EveryPang.OutGame
{
    public class CharacterItemSet : MonoBehaviour, IListItem
    {
        #region Front Variable
        public CharacterItem[] charItems;
        private Action<IListItem> cachingClickDel;
        /// <summary>
        /// The setter copies a new delegate to every cell in charItems, so the array must be
        /// assigned first. Setting the same delegate again skips the loop.
        /// </summary>
        public System.Action<IListItem> clickDel
        {
            get
            {
                return cachingClickDel;
            }
            set
            {
                if (cachingClickDel != value)
                {
                    cachingClickDel = value;
                    for (int i = 0, cnt = charItems.Length; i < cnt; i++)
                    {
                        charItems[i].clickDel = cachingClickDel;
                    }
                }
            }
        }

        #endregion

        #region Control Methods
        /// <summary>
        /// An index at or beyond the array length is logged and ignored. A null table row hides the
        /// cell instead of showing an empty card.
        /// </summary>
        public void SetData(MyData.Data.mst_character tabledata, int index)
        {
            if (charItems.Length <= index)
            {
                Debug.Log("없는 인덱스입니다. : " + index);
                return;
            }

            if (tabledata == null)
            {
                charItems[index].CachedGameObject.SetActive(false);
            }
            else
            {
                charItems[index].CachedGameObject.SetActive(true);
                charItems[index].SetData(tabledata);
            }
        }

        /// <summary>
        /// Same index check as the catalogue overload. A null table row hides the cell; otherwise
        /// the piece data goes to the cell's piece-mode SetData, which treats a null piece record
        /// as zero pieces.
        /// </summary>
        public void SetData(MyData.Data.mst_character tabledata, char_piece piecedata, int index)
        {
            if (charItems.Length <= index)
            {
                Debug.Log("없는 인덱스입니다. : " + index);
                return;
            }

            if (tabledata == null)
            {
                charItems[index].CachedGameObject.SetActive(false);
            }
            else
            {
                charItems[index].CachedGameObject.SetActive(true);
                charItems[index].SetData(tabledata, piecedata);

            }
        }

        /// <summary>
        /// The cell is hidden only when both the table row and the character data are null. With
        /// character data alone, CharacterItem falls back to its default table row.
        /// </summary>
        public void SetData(MyData.Data.mst_character tabledata, char_info chardata, int index)
        {
            if (charItems.Length <= index)
            {
                Debug.Log("없는 인덱스입니다. : " + index);
                return;
            }

            if (tabledata == null && chardata == null)
            {
                charItems[index].CachedGameObject.SetActive(false);
            }
            else
            {
                charItems[index].CachedGameObject.SetActive(true);
                charItems[index].SetData(tabledata, chardata);
            }
        }

        #endregion

        public UIDragScrollView dragview;
        public UIDragScrollView DragScrollView { get { return dragview; } }


        private GameObject mGameObject;
        /// <summary>
        /// The getter caches gameObject on first access.
        /// </summary>
        public GameObject CachedGameObject
        {
            get
            {
                if (mGameObject == null)
                {
                    mGameObject = gameObject;
                }
                return mGameObject;
            }
        }
    }
}
