/*
 * Item slot that shows an item's icon with either a count or a plus badge, and that stage settings
 * can grey out. SetData rebuilds every visual from the item table row, the user's item info and
 * the optional stage data. Clicks go to ClickItemDel, and ChangeClickState toggles the selection
 * marker.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class ItemControl : MonoBehaviour
    {
        public UISprite itemIconSP;
        public UILabel itemCountLB;
        public UISprite itemCountSP;
        public UISprite itemPlusSP;
        public item_info cachedData;

        public GameObject ItemSelectSP;

        public bool IsDisable
        {
            get;
            private set;
        }

        public MST_ITEM cachedTableData;
        public mst_stage cachedStageData;

        int orignalWidth;
        int	orignalHeignt;

        public System.Action<ItemControl> ClickItemDel
        {
            get;
            set;
        }

        public void SetData(MST_ITEM itemtable, item_info data, mst_stage stagedata)
        {
            cachedData = data;
            cachedTableData = itemtable;
            cachedStageData = stagedata;

            itemIconSP.color = Color.white;
            // With no info or a count of zero, the plus badge is shown instead of a number.
            if (cachedData == null || cachedData.vol == 0)
            {
                itemPlusSP.gameObject.SetActive(true);
                itemCountSP.gameObject.SetActive(false);
            }
            else
            {
                itemPlusSP.gameObject.SetActive(false);
                itemCountSP.gameObject.SetActive(true);
                itemCountLB.text = cachedData.vol.ToString();
            }

            // Reset on every call, so a reused slot does not keep an earlier stage's disabled
            // state.
            IsDisable = false;

            if (cachedStageData != null)
            {

                // A stage flag equal to 1 disables the matching item id; a disabled slot hides
                // both badges and greys its icon to half brightness.
                if (cachedTableData.id == 110020 && stagedata.Lion_Item == 1)
                    IsDisable = true;


                if (cachedTableData.id == 110030 && stagedata.Bomb_Item == 1)
                    IsDisable = true;


                if(IsDisable)
                {
                    itemPlusSP.gameObject.SetActive(false);
                    itemCountSP.gameObject.SetActive(false);
                    itemIconSP.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                }
            }

            // itemtable must be non-null, since its id selects the sprite name even without stage
            // data.
            itemIconSP.spriteName = StringLocalUtil.ConvertItemIDToSPName(itemtable.id);
        }

        public void OnClickItem()
        {
            if(ClickItemDel != null)
            {
                ClickItemDel(this);
            }
        }

        public void ChangeClickState(bool state)
        {
            ItemSelectSP.SetActive(state);
        }
    }
}
