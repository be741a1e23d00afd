/*
 * Displays a package that pairs one character with rubies. SetData checks the package data step by
 * step and hides the item at the first failed check. When every check passes, it spawns the
 * character's spine, fills the name, skill, stars and ruby icon and count, and sets the store
 * price. OnClickItem passes the item to clickDel.
 */
using UnityEngine;
using System;
using MyData.Data;
using EveryPang.Game;
using Purchasing;

namespace EveryPang.OutGame
{
	public class SpecialItem : MonoBehaviour, IListItem
	{
        public UILabel rubyCountLB;
		public UILabel charNameLB;
        public UILabel skillDescLB;
        public uStarControl starControl;
        public UILabel inappPriceLB;

        public UISprite rubyIconSP;

        public Transform characterRoot = null;
        public UITexture charImageTex;

		private GameObject mGameObject = null;
        public UIDragScrollView dragview = null;
        public UIDragScrollView DragScrollView { get { return dragview; } }
        public Action<IListItem> clickDel { get; set; }
        public GameObject CachedGameObject { get { if (mGameObject == null) { mGameObject = gameObject; } return mGameObject; } }

        public mst_package_price cachedTableData { get; protected set; }

        public mst_package_all cachedRubyTableData { get; protected set; }
        public mst_package_all cachedCharacterTableData { get; protected set; }

		public void SetData(mst_package_price tabledata)
		{
            cachedTableData = tabledata;
            // Clears the cached rows first, so an item that fails a check keeps no rows from an
            // earlier package.
            cachedCharacterTableData = null;
            cachedRubyTableData = null;

            if (cachedTableData == null)
            {
                CachedGameObject.SetActive(false);
                return;
            }

            CachedGameObject.SetActive(true);

            mst_package_all[] package_all = DataManager.Getmst_package_all_package_id(cachedTableData.package_id);
            // The package must have exactly two rows.
            if (package_all == null || package_all.Length != 2)
            {
                CachedGameObject.SetActive(false);
                return;
            }

            // Rows of any other type are ignored. If both rows have the same type, the null check
            // below hides the item.
            for (int i = 0; i < package_all.Length; i++)
            {
                if (package_all[i].item_type == eGoodsType.Character)
                {
                    cachedCharacterTableData = package_all[i];
                }
                else if(package_all[i].item_type == eGoodsType.Ruby)
                {
                    cachedRubyTableData = package_all[i];
                }
            }

            if (cachedCharacterTableData == null || cachedRubyTableData == null)
            {
                CachedGameObject.SetActive(false);
                return;
            }

            // The character row's item_price serves as the character index here and in all the
            // calls below.
            if (!ResourceManager.Instance.IsExitsCharacterSpine(cachedCharacterTableData.item_price))
            {
                CachedGameObject.SetActive(false);
                return;
            }

            // 캐릭터 세팅
            GameObject charobj = ResourceManager.Instance.InstantiateCharacterSpine(cachedCharacterTableData.item_price, this.characterRoot, 230);
            GameCharacterBase character = charobj.GetComponent<GameCharacterBase>();
            character.PlayAnimation("stand", true);

            // ★스킬에 표시할 값을 얻어낸다. ★
            // charNameLB.MIDXToName()를 통해 라벨세팅
            charNameLB.text = StringLocalUtil.MIDXToName(cachedCharacterTableData.item_price);
            skillDescLB.text = StringLocalUtil.SkillInfo(DataManager.Getmst_character(cachedCharacterTableData.item_price));

            // uStar Setting
            starControl.SetTableID(cachedCharacterTableData.item_price);

            // Packages with fewer than 100 rubies are hidden; this check runs after the character
            // has been spawned and its labels set.
            if (cachedRubyTableData.item_vol < 100)
            {
                CachedGameObject.SetActive(false);
                return;
            }

            this.rubyIconSP.spriteName = GetRubyCountToSpriteName(cachedRubyTableData.item_vol);
            this.rubyCountLB.text = "x" + cachedRubyTableData.item_vol;
            this.inappPriceLB.text = Purchaser.Instance.InappPriceWithID(cachedTableData.package_name_id);
        }

        /// <summary>
        /// 600 or more gives 05, 300 to 599 gives 04, 100 to 299 gives 03, and lower counts give
        /// 01. SetData never passes a count below 100.
        /// </summary>
        string GetRubyCountToSpriteName(int rubycount)
        {
            if (rubycount >= 600)
            {
                return "icon_ruby_05";
            }

            if (rubycount >= 300)
            {
                return "icon_ruby_04";
            }

            if (rubycount >= 100)
            {
                return "icon_ruby_03";
            }

            return "icon_ruby_01";
        }

        public void OnClickItem()
		{
            if (clickDel != null)
                clickDel(this);
        }
	}
}
