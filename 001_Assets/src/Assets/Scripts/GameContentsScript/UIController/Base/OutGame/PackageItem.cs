/*
 * Fills one store package entry with background sprite, localized name and store price, all keyed
 * from the product set row. Clicks are forwarded to the handler assigned by the owning list.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class PackageItem : MonoBehaviour ,IListItem{

        //NGUI
        public UIDragScrollView dragview;
        private GameObject mGameObject;

        // Data
        public mst_product_set cachedPriceTable;
        public mst_product_all[] cachedProductTables;

        //타이틀
        public MultipleNGUISprite bgSprite;
        public UILabel packageNameLabel;
        public UILabel priceLabel;


        #region IListItem

        public UIDragScrollView DragScrollView { get { return dragview; } }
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
        public System.Action<IListItem> clickDel { get; set; }
        #endregion

        /// <summary>
        /// Passing isAlwaysSell as true hides the direct child named "Tag", and false shows it. The
        /// prefab must have that child, or Find returns null and the call on it throws.
        /// </summary>
        public void SetData(mst_product_set data , bool isAlwaysSell)
        {
            cachedPriceTable = data;
            bgSprite.SetSprite(cachedPriceTable.product_id);
            // product_name_id serves both as the string-table key for the name and as the id the
            // purchaser uses to look up the price.
            packageNameLabel.text = StringLocalUtil.GetStrTable(cachedPriceTable.product_name_id);
            priceLabel.text = Purchaser.Instance.InappPriceWithID(cachedPriceTable.product_name_id);
            transform.Find("Tag").gameObject.SetActive(!isAlwaysSell);
        }
        public void OnClickItem()
        {
            if (clickDel != null)
            {
                clickDel(this);
            }
        }
    }
}
