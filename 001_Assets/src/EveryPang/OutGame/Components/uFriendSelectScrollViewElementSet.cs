/*
 * Groups two friend cells into one list row. SetInfo fills slot 0 and slot 1 from the friends at
 * twice the row index and the one after it. Setting clickDel copies the delegate into every cell.
 */
using UnityEngine;

namespace EveryPang.OutGame {
    public class uFriendSelectScrollViewElementSet : MonoBehaviour, IListItem {
		private GameObject mGameObject;
        public uFriendSelectScrollViewElement[] items;

        private System.Action<IListItem> cachingClickDel;
		public UIDragScrollView DragScrollView { get; set; }

		public GameObject CachedGameObject {
			get {
				if(this.mGameObject == null) {
					this.mGameObject = gameObject;
				}

				return this.mGameObject;
			}
		}

		public System.Action<IListItem> clickDel {
            get {
                return this.cachingClickDel;
            }

            set {
                // Only a changed delegate is pushed down to the cells. Assigning the same one
                // again skips the loop.
                if(this.cachingClickDel != value) {
                    this.cachingClickDel = value;
                    for(int i = 0, iMax = this.items.Length; i < iMax; ++i) {
                        this.items[i].clickDel = this.cachingClickDel;
                    }
                }
            }
        }

        public void SetInfo(uSelectableFriendList _listController, int _setIndex, SelectableFriendType _friendType) {
            for(int i = 0; i < 2; ++i) {
                // Row 3 covers friends 6 and 7. items needs at least two entries. A cell whose
                // index is past the list hides itself right after being activated here.
                int index = _setIndex * 2 + i;
                this.items[i].gameObject.SetActive(true);
                this.items[i].SetInfo(_listController, index, _friendType);
            }
        }
    }
}
