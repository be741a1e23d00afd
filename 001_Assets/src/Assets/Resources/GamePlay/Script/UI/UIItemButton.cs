/*
 * An in-game item button that mirrors the player's owned count every frame, switching between a
 * count badge and a plus icon. It routes taps to selecting, cancelling or buying the item.
 * Selection is drawn by raising the depth of all its sprites by selectDepth and starting a
 * highlight animation, with UIItemWindow calling Select.
 */
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.Game
{
    public class UIItemButton : MonoBehaviour
    {
        public int itemId;                              // 아이템 아이디            
        public UISprite uiSprite;
        public UISprite countBg;                        // 아이템이 있을 시 활성화 됨.
        public UISprite plusIcon;                       // 아이템이 없을시 활성화 됨.
        public UILabel countLabel;
        public UISprite selectEffect;
    
        public const int selectDepth = 30;

        //
        // Properties
        //
        public Animator animator { get; private set; }       // 에니메이터
        public bool select { get; private set; }             // 선택 플래그

        //
        // MonoBehaviour Functions
        //
        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        // Use this for initialization
        void Start()
        {
            UpdateButton();
        }

        // Update is called once per frame
        void Update()
        {
            UpdateButton();
        }

        //
        // Functions
        //
        public void UpdateButton()
        {
            int item_count = GetItemCount();

            // Showing the count takes two frames. The first frame with stock hides the plus icon,
            // and the next frame falls into the else branch, shows the badge and writes the count.
            if (plusIcon.gameObject.activeSelf)
            {
                if (item_count > 0)
                {
                    plusIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!countBg.gameObject.activeSelf)
                {
                    countBg.gameObject.SetActive(true);
                    plusIcon.gameObject.SetActive(false);
                }

                // When stock runs out, the badge is swapped back for the plus icon.
                if (item_count > 0)
                {
                    int ucount = item_count;
                    countLabel.text = ucount.ToString();
                }
                else
                {
                    countBg.gameObject.SetActive(false);
                    plusIcon.gameObject.SetActive(true);
                }
            }
        }


        //
        // NGUI Event Functions
        //
        public void OnButtonDown()
        {
            // Taps are ignored unless the game manager is in the USER state.
            if (GameManager.I.state != GameManager.State.USER) return;

            // Tapping the selected item again cancels it.
            if (GameManager.I.selectItemId == itemId)
            {
                GameUIManager.I.itemWindow.CancelItem();
            }
            else
            {
                // A new item is chosen only when nothing is selected; tapping another item while
                // one is selected does nothing. With none owned, a purchase popup opens instead.
                if (GameManager.I.selectItemId == 0)
                {
                    int item_count = GetItemCount();
                    if (item_count > 0)
                    {
                        // The id is stored here because SelectItem does not set it and
                        // DeselectItem later reads it.
                        GameManager.I.selectItemId = itemId;
                        GameUIManager.I.itemWindow.SelectItem(itemId);
                    }
                    else
                    {
                        OutGameUIManager.Instance.OpenPopUpUI(eOutGamePopUpUIType.POP_BuyItem, new PopItemBuyData(itemId, null, null, null));
                    }
                }
                else
                {
                    return;
                }
            }
        }

        public void Select(bool select_)
        {
            select = select_;

            // Select(true) and Select(false) must alternate, because each call shifts the depths
            // by 30; two selects in a row leave them 60 higher.
            if (select)
            {
                uiSprite.depth += selectDepth;
                countBg.depth += selectDepth;
                plusIcon.depth += selectDepth;
                countLabel.depth += selectDepth;
                selectEffect.depth += selectDepth;

                selectEffect.gameObject.SetActive(true);
                animator.Play("Effect-ItemButton", 0, 0.0f);
            }
            else
            {
                uiSprite.depth -= selectDepth;
                countBg.depth -= selectDepth;
                plusIcon.depth -= selectDepth;
                countLabel.depth -= selectDepth;
                selectEffect.depth -= selectDepth;

                selectEffect.gameObject.SetActive(false);
            }
        }

        // 유저가 보유하고 있는 아이템 개수              
        private int GetItemCount()
        {
            item_info itemInfo = UserInfoManager.Instance.UserInfo.itemInfo.GetItemInfo(itemId);

            // No record for the id means a count of 0.
            return (itemInfo == null) ? 0 : itemInfo.vol;
        }
    }
}
