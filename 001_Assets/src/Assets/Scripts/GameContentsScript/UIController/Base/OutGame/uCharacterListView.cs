/*
 * Rebuilds a fixed-slot character list. InitItem destroys the items spawned before, instantiates
 * listItemPrefab under each of the first count slots, links drag-scrolling only for long lists and
 * reports each new item through InstancePerDel.
 */
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.OutGame
{
    public class uCharacterListView : uListViewBase 
    {
        public UIGrid grid;
        public Transform[] items;

        public override void InitItem(int count)
        {
            //1. Item 제거
            if (instanceItems.Count > 0)
            {
                for (int i = instanceItems.Count - 1; i >= 0; i--)
                {
                    Destroy(instanceItems[i].CachedGameObject);
                }
                instanceItems.Clear();
            }

            //2. Children 생성.
            for (int i = 0; i < count; i++)
            {
                // A count above the number of slots is capped. For example, 15 requested with 12
                // slots creates 12 items.
                if (i >= items.Length)
                    break;

                IListItem childitem = NGUITools.AddChild(items[i].gameObject, listItemPrefab).GetComponent<IListItem>();
                //옵션처리.   
                if (count > 12)
                {
                    // Drag-scrolling is linked only when more than 12 items are requested. The
                    // prefab's DragScrollView must then be non-null.
                    childitem.DragScrollView.scrollView = scrollview; //스크롤뷰 연결
                }

                instanceItems.Add(childitem);

                //3. Trigger Event
                if (InstancePerDel != null)
                    InstancePerDel(childitem, i);
            }
        }

        /// <summary>
        /// Editor-only helper that fills items from the grid's current children.
        /// </summary>
        [ContextMenu("Editor Set Item")]
        void EditorSet()
        {
            if(grid != null)
            {
                items = grid.GetChildList().ToArray();
            }
        }
    }
}
