/*
 * Queues store products and confirms them with the server one at a time, and runs the end action
 * once the last confirmation returns. Each NetworkManager.BuyInappConfirm call passes
 * EndPerConfirm as its callback, and that callback sends the next request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace EveryPang.OutGame
{
    public class PurchaseConfirm
    {
        private System.Action endConfirm;
        /// <summary>
        /// Position of the product whose confirmation is in progress; it goes back to 0 only after
        /// the whole list is done.
        /// </summary>
        private int index;
        private List<Product> confirmItemList = new List<Product>();

        public PurchaseConfirm(Action end)
        {
            this.endConfirm = end;
        }

        public bool IsVailed
        {
            get { return confirmItemList.Count > 0; }
        }

        public void AddConfirmItem(Product item)
        {
            if (!confirmItemList.Contains(item))
            {
                confirmItemList.Add(item);
            }
            else
            {
                Debug.Log("Already Confirm Item : " + item.definition.id);
            }
        }

        public void StartConfirm()
        {
            // An empty list sends nothing, so the end action never runs.
            if (IsVailed)
            {
                NetworkManager.Instance.BuyInappConfirm(confirmItemList[index], EndPerConfirm);
            }
        }


        /// <summary>
        /// The state result is ignored, so a failed confirmation still moves on. With two items,
        /// the first callback sets index to 1 and sends the second item. The second callback sets
        /// index to 2, invokes endConfirm and then clears the list.
        /// </summary>
        private void EndPerConfirm(bool state)
        {
            if (++index >= confirmItemList.Count)
            {
                if (endConfirm != null)
                {
                    endConfirm.Invoke();
                }
                index = 0;
                confirmItemList.Clear();
            }
            else
            {
                NetworkManager.Instance.BuyInappConfirm(confirmItemList[index], EndPerConfirm);
            }
        }
    }
}
