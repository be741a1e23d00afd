/*
 * Runs the ruby shop popup: three scrollable lists (ruby, package and special items) under a tab
 * bar. Opening first makes sure in-app purchasing is initialized, waiting behind the loading
 * indicator if it is not. ShowNData then copies the price tables into cached lists, filters them
 * by the user's purchase state and asks each list view to build its rows. The list views call back
 * into the per-item init methods here, which bind each row to its cached entry and a click
 * handler. Each handler starts a purchase through NetworkManager and, on success, refreshes a list
 * or the whole popup and shows a result message.
 */
using MyData.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EveryPang.OutGame
{
    public class suRubyShop : uOutGamePopUpUIBase
    {
		public void ToggleChange()
		{
		}

		/// <summary>
		/// Tab buttons call UpdateToggle only when the tab changes, so clicking the selected tab
		/// does nothing. A ShopTabs value is also the tab's position in toggleData.toggleTarget.
		/// </summary>
		public void OnClickPackage()
		{
			if (toggleData.CurrentIndex != (int)suRubyShop.ShopTabs.Package)
				toggleData.UpdateToggle((int)suRubyShop.ShopTabs.Package);
		}
		public void OnClickRuby()
		{
			if (toggleData.CurrentIndex != (int)suRubyShop.ShopTabs.Ruby)
				toggleData.UpdateToggle((int)suRubyShop.ShopTabs.Ruby);
		}

		public void OnClickSpecial()
		{
			if (toggleData.CurrentIndex != (int)suRubyShop.ShopTabs.Character)
				toggleData.UpdateToggle((int)suRubyShop.ShopTabs.Character);
		}

		/// <summary>
		/// Registers the per-item binders. Each list view's InitItem invokes its delegate once per
		/// created row, passing the row and an index, so rows built before this runs stay unbound.
		/// </summary>
		void Awake()
        {
            rubyListView.InstancePerDel = RubyItemInit;
            packageListView.InstancePerDel = PackageItemInit;
            specialListView.InstancePerDel = SpecialItemInit;
        }

        /// <summary>
        /// The index reads cachedRubyList directly, and the displayed position is 1-based: row
        /// index 0 is passed 1.
        /// </summary>
        private void RubyItemInit(IListItem item, int index)
        {
            RubyItem childItem = (RubyItem)item;
            childItem.SetData(cachedRubyList[index], index + 1);
            childItem.clickDel = OnClickRubyItem;
        }

        void PackageItemInit(IListItem item, int index)
        {
            // Product ids above 510000 are bound as MonthlyPackageItem and the rest as
            // PackageItem, so the cast relies on uPackageListView choosing the prefab by the same
            // rule. For example, 510101 takes the monthly branch and 500205 the plain branch,
            // flagged as an all-time item.
            mst_product_set cachedData = cachedPackageList[index];
            if (cachedData.product_id > 510000)
            {
                MonthlyPackageItem packageItem = (MonthlyPackageItem)item;
                packageItem.SetData(cachedData);
                packageItem.clickDel = OnClickMonthlyPackageItem;
            }
            else
            {
                PackageItem packageItem = (PackageItem)item;
                packageItem.SetData(cachedData, uPackageListView.isAllTimeSellItem(cachedData.product_id));
                packageItem.clickDel = OnClickPackageItem;
            }
        }

        void SpecialItemInit(IListItem item, int index)
        {
            mst_package_price cachedData = cachedSpecialList[index];
            SpecialItem specialItem = (SpecialItem)item;
            // A special package already bought once is bound with null instead of its table entry,
            // but it still gets the click handler.
            if (UserInfoManager.Instance.OnceInappInfo.IsBuyOnceInapp(cachedData.package_id))
                specialItem.SetData(null);
            else
                specialItem.SetData(cachedData);
            specialItem.clickDel = OnClickSpecialItme;
        }

        /// <summary>
        /// Working copies of the data tables, rebuilt by ShowNData on every refresh; the item init
        /// methods read them by the index the list view passes.
        /// </summary>
        List<mst_product_price> cachedRubyList = new List<mst_product_price>();
        List<mst_product_set> cachedPackageList = new List<mst_product_set>();
        List<mst_package_price> cachedSpecialList = new List<mst_package_price>();

        /// <summary>
        /// The option the shop was last shown with; the monthly purchase callback reuses it so the
        /// refreshed shop lands on the Package tab.
        /// </summary>
        RubyShopData cachedRubyShopData = null;
        public override eOutGamePopUpUIType GetUIType()
        { return eOutGamePopUpUIType.POP_RubyShop; }

        /// <summary>
        /// Kept so completeInitIAP, which runs later, can show the shop with the option that was
        /// passed to OnOpened.
        /// </summary>
        OutGameUIOptionBase capturedOption;
        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            capturedOption = _optionBase; 
            if (Purchaser.Instance.IsInitialized())
            {
                if (_optionBase == null)    ShowNData(null);
                else    ShowNData(_optionBase as RubyShopData);
            }
            else
            {
                OutGameUIManager.Instance.ShowIndicator(true);

                Purchaser.Instance.InitializePurchasing(completeInitIAP);
            }
        }

        /// <summary>
        /// On failure the indicator is hidden and an error popup appears, but ShowNData is not
        /// called, so the lists keep what they held before.
        /// </summary>
        void completeInitIAP(bool state)
        {
            if (state)
            {
                OutGameUIManager.Instance.ShowIndicator(false);
                if (capturedOption == null)    ShowNData(null);
                else    ShowNData(capturedOption as RubyShopData);
            }
            else
            {
                OutGameUIManager.Instance.ShowIndicator(false);
                string desc = StringLocalUtil.GetStrTable("error03");
                
                OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), desc);
            }
        }

        /// <summary>
        /// Rebuilds all three lists from the current tables and selects a tab. Purchase callbacks
        /// call it to refresh the popup, and it reactivates the popup object if that object was
        /// inactive.
        /// </summary>
        public void ShowNData(RubyShopData data)
        {
            cachedRubyShopData = data;

            if (!this.gameObject.activeSelf)
                this.gameObject.SetActive(true);

            rubyListView.gameObject.SetActive(true);
            packageListView.gameObject.SetActive(true);
            specialListView.gameObject.SetActive(true);

            cachedRubyList.Clear();
            cachedPackageList.Clear();

            mst_product_price[] list_price = DataManager.Getmst_product_prices();
            mst_product_set[] list_set = DataManager.Getmst_product_sets();

            mst_package_price[] list_package_price = DataManager.Getmst_package_prices();
            mst_package_all[] list_package_all = DataManager.Getmst_package_alls();

            cachedRubyList = new List<mst_product_price>(list_price);
            // After a monthly purchase, 510101 is dropped while end_time_2 is not -1, and 510102
            // is dropped while end_time is not -1. For example, end_time 3 with end_time_2 -1
            // keeps 510101 and drops 510102.
            if (UserInfoManager.Instance.MonthlyInfo.IsAlreadyBuy())
            {
                cachedPackageList = new List<mst_product_set>();
                for (int i = 0; i < list_set.Length; i++)
                {
                    if (list_set[i].product_id == 510101 && UserInfoManager.Instance.MonthlyInfo.cachedMonthlyData.end_time_2 != -1)
                        continue;
                    else if (list_set[i].product_id == 510102 && UserInfoManager.Instance.MonthlyInfo.cachedMonthlyData.end_time != -1)
                        continue;
                    cachedPackageList.Add(list_set[i]);
                }
            }
            else
            {
                cachedPackageList = new List<mst_product_set>(list_set);
            }
            
            cachedSpecialList = new List<mst_package_price>(list_package_price);

            // No special items are offered once the package sale end time is zero or less.
            if (UserInfoManager.Instance.PackageRemainTime.EndTime <= 0f)
            {
                cachedSpecialList.Clear();
            }

            rubyListView.InitItem(cachedRubyList.Count);
            packageListView.InitItem(cachedPackageList.Count);
            specialListView.InitItem(cachedSpecialList.Count);

            // In the scene named "Game", only the Ruby tab is usable: it is forced, and the
            // buttons at toggleTarget positions 1 and 2 (Package and Character) are disabled.
            // Elsewhere those buttons are re-enabled, so an earlier in-game opening does not leave
            // them off.
            if(SceneManager.GetActiveScene().name == "Game")
            {
                toggleData.UpdateToggle((int)ShopTabs.Ruby);
                toggleData.toggleTarget[1].toggleRoot.GetComponent<UIButton>().isEnabled = false;
                toggleData.toggleTarget[2].toggleRoot.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                if (data == null)
                    toggleData.UpdateToggle((int)ShopTabs.Ruby);
                else
                {
                    // A tabIndex of -1 falls back to Ruby; any other value goes straight to
                    // UpdateToggle without a range check.
                    if (data.tabIndex == -1)
                        toggleData.UpdateToggle((int)ShopTabs.Ruby);
                    else
                        toggleData.UpdateToggle(data.tabIndex);
                }
                toggleData.toggleTarget[1].toggleRoot.GetComponent<UIButton>().isEnabled = true;
                toggleData.toggleTarget[2].toggleRoot.GetComponent<UIButton>().isEnabled = true;
            }
        }

        void OnClickRubyItem(IListItem item)
        { 
            RubyItem rubyItem = (RubyItem)item;
            NetworkManager.Instance.BuyInappFromRuby(
                delegate {
                    Debug.Log("구매 성공");

                    // The mail-box message is chosen only when rubies are at their cap and the
                    // last ruby purchase data lists mail-box entries; otherwise the normal
                    // completion text shows.
                    if (UserInfoManager.Instance.UserInfo.goodsInfo.IsMax(eGoodsType.Ruby) && UserInfoManager.Instance.cachingLastRubyData.mail_box_info != null
                    && UserInfoManager.Instance.cachingLastRubyData.mail_box_info.Length > 0)
                    {
                        OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_complete_title"),
                            StringLocalUtil.GetStrTable("send_mail_max"));
                    }
                    else
                    {
                        OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_buy_complete_title"),
                            StringLocalUtil.GetStrTable("store_buy_complete_ingame"));
                    }
                }, rubyItem.cachedPriceTable);
        }

        void OnClickMonthlyPackageItem(IListItem item) 
        {
            MonthlyPackageItem citem = (MonthlyPackageItem)item;
            NetworkManager.Instance.BuyInappFromStarterPack(
                delegate
                {
                    // The cached monthly record is edited in place. Buying 510101 sets end_time
                    // and buying 510102 sets end_time_2, each to the day count of daily entry 1
                    // minus one (day 30 gives 29), and each resets its matching guide flag. Any
                    // other id is only reported, and the shop is not refreshed.
                    cs_monthly_info_c monthlyInfo = UserInfoManager.Instance.MonthlyInfo.cachedMonthlyData;
                    mst_product_daily_all mpda = DataManager.Getmst_product_daily_all(1);
                    if (citem.cachedPriceTable.product_id == 510101)
                    {
                        monthlyInfo.end_time = mpda.day - 1;
                        monthlyInfo.guide_flag = 0;
                    }
                    else if(citem.cachedPriceTable.product_id == 510102)
                    {
                        monthlyInfo.end_time_2 = mpda.day - 1;
                        monthlyInfo.guide_flag_2 = 0;
                    }
                    else
                    {
                        WWWRequest.Requestcheck_d("Not Buy Package : " + citem.cachedPriceTable.product_id);
                        return;
                    }
                    UserInfoManager.Instance.UserInfo.monthlyInfo.SetMonthlyData(monthlyInfo);
                    // Forces the refresh onto the Package tab, creating an option if the shop was
                    // opened without one.
                    if (cachedRubyShopData == null)
                        cachedRubyShopData = new RubyShopData(ShopTabs.Package);
                    cachedRubyShopData.tabIndex = (int)ShopTabs.Package;
                    ShowNData(cachedRubyShopData);

					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("store_daily_ruby_01"),
                        string.Format("{0}\n{1}", StringLocalUtil.GetStrTable("store_daily_ruby_02"), StringLocalUtil.GetStrTable("check_maill")));

                }, citem.cachedPriceTable);
        }

		void OnClickPackageItem(IListItem item)
		{
			PackageItem packageItem = (PackageItem)item;
			NetworkManager.Instance.BuyInappFromStarterPack(
				delegate
				{
					// Rebuilds only the package list, using the existing cached count.
					// uPackageListView re-reads purchase state, so a once-only product that was
					// just bought is skipped.
					packageListView.InitItem(cachedPackageList.Count);
					OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("store_buy_complete"));
				}, packageItem.cachedPriceTable);
		}

        void OnClickSpecialItme(IListItem item)
        {
			SpecialItem citem = (SpecialItem)item;
			// If the package can no longer be bought, or was already bought once, no purchase
			// starts and OnOpened runs again to refresh the lists.
			if (!UserInfoManager.Instance.PackageRemainTime.IsPossibleByu(citem.cachedTableData.package_id))
            {
                OnOpened(OpenOption);
                return;
            }
			if (UserInfoManager.Instance.OnceInappInfo.IsBuyOnceInapp(citem.cachedTableData.package_id))
            {
                OnOpened(OpenOption);
                return;
            }

			NetworkManager.Instance.BuyInappFromSpecial(
				delegate
				{
					// The completion popup and the row update happen only if the purchase is now
					// recorded as bought once.
					if (UserInfoManager.Instance.OnceInappInfo.IsBuyOnceInapp(citem.cachedTableData.package_id))
					{
						OutGameUIManager.Instance.SimpleOneBtnPopUp(StringLocalUtil.GetStrTable("popup_title01"), StringLocalUtil.GetStrTable("store_buy_complete"));
						specialListView.UpdateItem(citem);
					}
				}, citem.cachedTableData);
        }

        #region Tab 기능 관련

        /// <summary>
        /// Each value's number is the index of its tab in toggleData.toggleTarget. Max marks the
        /// count and is not a tab.
        /// </summary>
        public enum ShopTabs
        {
            Ruby,
            Package,
            Character,
            Max,
        }

        [Serializable]
        public class ToggleData
        {
            public int CurrentIndex { get; set; }
            public ToggleDataTarget Current
            {
                get { return toggleTarget[CurrentIndex]; }
            }
            [Serializable]
            public class ToggleDataTarget
            {
                public bool isSelect;
                public GameObject toggleRoot;
                public UISprite activeSP;
                public UISprite diableSP;
                public UILabel nameLB;
                public List<GameObject> toggleActiveList = new List<GameObject>();
            }

            public ToggleDataTarget[] toggleTarget;
            public Color activeColor;
            public Color disableColor;
            public Color activeOutColor;
            public Color disalbeOutColor;
            
            
            /// <summary>
            /// If no root matches clickobj, the selection and visuals are left unchanged.
            /// </summary>
            public void ClickToggle(GameObject clickobj)
            {
                for(int i = 0; i< toggleTarget.Length; i++)
                {
                    if (toggleTarget[i].toggleRoot == clickobj)
                    {
                        CurrentIndex = i;
                        UpdateToggle();
                        break;
                    }
                }
            }
            public void UpdateToggle(int index)
            {
                CurrentIndex = index;
                UpdateToggle();
            }

            /// <summary>
            /// The tab at CurrentIndex gets the active sprite and colors, and the rest get the
            /// disabled ones. Each tab's toggleActiveList objects show only while that tab is
            /// selected. With an index outside the array, every tab ends up deselected.
            /// </summary>
            public void UpdateToggle()
            {
                for (int i = 0; i < toggleTarget.Length; i++)
                {
                    if (i == CurrentIndex)
                    {
                        toggleTarget[i].isSelect = true;
                        toggleTarget[i].activeSP.gameObject.SetActive(true);
                        toggleTarget[i].nameLB.color = activeColor;
                        toggleTarget[i].nameLB.effectColor = activeOutColor;
                    }
                    else
                    {
                        toggleTarget[i].isSelect = false;
                        toggleTarget[i].activeSP.gameObject.SetActive(false);
                        toggleTarget[i].nameLB.color = disableColor;
                        toggleTarget[i].nameLB.effectColor = disalbeOutColor;
                    }
					if(toggleTarget[i].toggleActiveList != null && toggleTarget[i].toggleActiveList.Count > 0)
					{
						for(int j = 0, max = toggleTarget[i].toggleActiveList.Count; j < max; j++)
						{
							toggleTarget[i].toggleActiveList[j].SetActive(toggleTarget[i].isSelect);
						}
					}
				}
            }
        }
        #endregion

        public ToggleData toggleData;
        public uRubyListView rubyListView;
        public uPackageListView packageListView;
        public uSpecialListView specialListView;
        public uTweenStarter tweenStarter_;

        /// <summary>
        /// The popup is removed through OutGameUIManager only after the "close" tween finishes.
        /// </summary>
        public override void OnClickClose()
        {
            base.OnClickClose();
            tweenStarter_.PlayForward("close", OnPlayReverseFinished);
        }

        void OnPlayReverseFinished()
        {
            OutGameUIManager.Instance.ClosePopUpUI();
        }
    }

    public class RubyShopData : OutGameUIOptionBase
    {
        public RubyShopData(suRubyShop.ShopTabs showtab)
        {
            // Passing Max only logs a message and leaves tabIndex at its default of 0, so the shop
            // opens on the Ruby tab.
            if (showtab == suRubyShop.ShopTabs.Max)
            {
                Debug.Log("Not Use Type Max Type ");
                return;
            }
            tabIndex = (int)showtab;
        }
        public int tabIndex { get; set; }
    }
}
