/*
 * Collects every store product that has a receipt and confirms each one with the server in turn.
 * Callers can poll IsWait and IsCompleat, or pass an end action. SetRestore fills the list and
 * calls RequestConfrimItem only when the list is not empty, and EndPerConfirm then chains the
 * remaining requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace EveryPang.OutGame
{
    public class PurchaseRestoreProcess
    {
        private int                  index;
        private List<Product> confirmItemList = new List<Product>();

        public PurchaseRestoreProcess()
        {
            IsWait      = true;
            IsCompleat = false;
        }

        public bool IsWait      { get; set; }
        public bool IsCompleat { get; set; }
        public Action EndCall  { get; protected set; }

        public void SetRestore()
        {
            Product[] item = Purchaser.Instance.InappAllProduct();

            // A null product array counts as complete right away, and EndCall is not invoked.
            if (item == null)
            {
                IsWait = false;
                IsCompleat = true;
                return;
            }

            for (int i = 0; i < item.Length; i++)
            {
                if (item[i].hasReceipt)
                {
                    confirmItemList.Add(item[i]);
                }
            }

            IsWait = false;
            // Having no receipts also ends as complete without calling EndCall. Otherwise
            // IsCompleat stays false until the last confirmation returns.
            IsCompleat = !(confirmItemList.Count > 0);
            if(!IsCompleat)
            {
                RequestConfrimItem();
            }
        }

        public void SetRestore(System.Action end)
        {
            this.EndCall = end;
            SetRestore();
        }
        
        public void RequestConfrimItem()
        {
            index = 0;
            NetworkManager.Instance.BuyInappConfirm(confirmItemList[index], EndPerConfirm);
        }

        private void EndPerConfirm(bool state)
        {
            // The state result is ignored. IsCompleat is set before EndCall runs, so the callback
            // already sees it as true.
            if (++index >= confirmItemList.Count)
            {
                index = 0;
                confirmItemList.Clear();
                IsCompleat = true;
                if (EndCall != null)
                {
                    EndCall.Invoke();
                }
            }
            else
            {
                NetworkManager.Instance.BuyInappConfirm(confirmItemList[index], EndPerConfirm);
            }
            
        }
    }
}
