/*
 * Collects analytics hooks and forwards game events to them. One scene component stores itself in
 * Instance on Awake, AnalysticBase components register through SetAnalysticWrapper, and
 * StartAnalystic then initialises each registered one so it can subscribe to the public Action
 * properties. The Process methods receive server responses or purchase ids and invoke the matching
 * action when it is set. Purchase reporting happens once per item id, because ProcessEveryBuy
 * removes the id from the name table after firing.
 */
namespace EveryPang.Analystic
{
    using BackEnd;
    using EveryPang.OutGame;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AnalysticWrapper : MonoBehaviour
    {
        public const int HEARTMIDX = 211;
        public static AnalysticWrapper Instance { get; private set; }

        /// <summary>
        /// Created in Awake, so AddCacheuBuyID must not run before this component has awoken.
        /// </summary>
        public List<int> CachedItemMidxList { get; private set; }


        public Action FirstJoin { get; set; }
        public Action FirstStartStage { get; set; }
        public Action FirstFBConnect { get; set; }
        public Action FirstGGConnect { get; set; }
        public Action FirstInappStage { get; set; }
        public Action EveryStageEnd { get; set; }
        public Action<int> EveryBuy { get; set; }


        /// <summary>
        /// Keeps each id once; a repeated id is logged and ignored.
        /// </summary>
        public void AddCacheuBuyID(int midx)
        {
            if (CachedItemMidxList.Contains(midx))
            {
                Debug.Log("Already Add Midx : " + midx);
                return;
            }
            CachedItemMidxList.Add(midx);
        }

        /// <summary>
        /// Maps purchasable item ids to the names that GetItemNameTable returns. Awake fills it and
        /// RemoveEveryBuy shrinks it.
        /// </summary>
        Dictionary<int, string> BuyItemNameTable = new Dictionary<int, string>();

        /// <summary>
        /// Returns an empty string for an id that was never listed or that was removed after a
        /// purchase.
        /// </summary>
        public string GetItemNameTable(int midx)
        {
            if (BuyItemNameTable.ContainsKey(midx))
                return BuyItemNameTable[midx];

            return string.Empty;
        }

        private void Awake()
        {
            Instance = this;
            CachedItemMidxList = new List<int>();
            BuyItemNameTable.Add(500201, "iap_s_1");
            BuyItemNameTable.Add(500202, "iap_s_2");
            BuyItemNameTable.Add(500203, "iap_s_3");

            BuyItemNameTable.Add(500101, "iap_r_1");
            BuyItemNameTable.Add(500102, "iap_r_2");
            BuyItemNameTable.Add(500103, "iap_r_3");
            BuyItemNameTable.Add(500104, "iap_r_4");
            BuyItemNameTable.Add(500105, "iap_r_5");
        }

        /// <summary>
        /// StartAnalystic initialises components in the order they registered here; duplicates are
        /// rejected.
        /// </summary>
        List<AnalysticBase> cachedAnalysticList = new List<AnalysticBase>();
        public void AddAnalysticBase(AnalysticBase analystic)
        {
            if (cachedAnalysticList.Contains(analystic) == false)
            {
                cachedAnalysticList.Add(analystic);
            }
            else
            {
                Debug.Log("Already AnalysticBase");
            }
        }

        public void StartAnalystic()
        {
            for (int i = 0; i < cachedAnalysticList.Count; ++i)
            {
                cachedAnalysticList[i].InitAnalystic(this);
            }
        }

        /// <summary>
        /// Fires FirstJoin on every call; the caller decides whether this join is really the first.
        /// </summary>
        public void ProcessEnter(cs_enter_c data)
        {
            Debug.Log("CS_Enter");

            if (FirstJoin != null)
                FirstJoin();
        }

		public void ProcessEnter()
		{
			if (FirstJoin != null)
				FirstJoin();
		}

        public void ProcessFBConnect(cs_facebook_login_c data)
        {
            // Only a response whose first field is 1 fires the action; any other value does
            // nothing.
            if (data.first == 1)
            {
                //페이스북연결
                if (FirstFBConnect != null)
                    FirstFBConnect();
            }
        }

        public void ProcessGGConnect(cs_google_login_c data)
        {
            if (data.first == 1)
            {
                if (FirstGGConnect != null)
                    FirstGGConnect();
            }
        }
        public void ProcessFirstStartStage(cs_game_start_c data)
        {
            if (FirstStartStage != null)
                FirstStartStage();
        }

        public void ProcessEveryStageEnd(cs_game_end_c data)
        {
            if (EveryStageEnd != null)
         		EveryStageEnd();
        }

        /// <summary>
        /// Ids missing from the table are ignored. EveryBuy runs before the removal, so handlers
        /// can still read the name through GetItemNameTable. After that, a second buy of the same
        /// id, such as 500201, fires nothing.
        /// </summary>
        public void ProcessEveryBuy(int midx)
        {
            if (BuyItemNameTable.ContainsKey(midx))
            {
                if (EveryBuy != null)
                    EveryBuy(midx);

                RemoveEveryBuy(midx);
            }
        }

        public void RemoveEveryBuy(int midx)
        {
            if (BuyItemNameTable.ContainsKey(midx))
                BuyItemNameTable.Remove(midx);
        }
    }

    public class AnalysticBase : MonoBehaviour, IAnalystic
    {
        protected bool IsInit = false;

        /// <summary>
        /// Only registers the component; StartAnalystic calls InitAnalystic later.
        /// </summary>
        public virtual void SetAnalysticWrapper(AnalysticWrapper wrapper)
        {
            wrapper.AddAnalysticBase(this);
        }

        public virtual void InitAnalystic(AnalysticWrapper wrapper)
        {
            IsInit = true;
        }
    }
}
