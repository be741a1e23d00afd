/*
 * Tracks the item buttons and links an item selection to its button highlight, the selection
 * message and the board hint pause. The selected id itself lives in the game manager; SelectItem
 * does not set it, and DeselectItem reads it to find the button.
 */
using UnityEngine;
using EveryPang.OutGame;

namespace EveryPang.Game
{
    // 게임 중 아이템 사용시 아이템 버튼 선택 시 표시됨.
    public class UIItemWindow : MonoBehaviour
    {
        //==========================================================================
        // InpsectorData
        //==========================================================================
        public UIItemButton[] itemButtonArray;
        public UISelectItemMessage selectItemMessage;

        //==========================================================================
        // Functions
        //==========================================================================
        // 아이템 선택
        public void SelectItem(int item_id)
        {
            UIItemButton item_button = GetItemButton(item_id);
            if (item_button == null)
                return;

            item_button.Select(true);
            selectItemMessage.Enable(true, item_id);

            GameUIManager.I.hintObject.Pause(true);
        }

        // 아이템 선택 해제
        public void DeselectItem()
        {
            // With nothing selected there is nothing to undo, so the message and hint stay as they
            // are.
            if (GameManager.I.selectItemId == 0)
                return;

            UIItemButton item_button = GetItemButton(GameManager.I.selectItemId);
            if (item_button == null)
                return;

            item_button.Select(false);

            selectItemMessage.Enable(false);

            GameUIManager.I.hintObject.Pause(false);
        }

        // 선택한 아이템 취소.
        public void CancelItem()
        {
            // Deselection must run before the id is cleared, since it looks up the button from
            // selectItemId.
            DeselectItem();

            GameManager.I.selectItemId = 0;
            // Both stored cell selections are dropped along with the item.
            GameManager.I.selectCells[0] = null;
            GameManager.I.selectCells[1] = null;
        }

        // ItemID로 아이템 버튼 검색
        public UIItemButton GetItemButton(int item_id)
        {
            // A linear search that returns the first button with a matching id, or null when none
            // match.
            for (int i = 0; i < itemButtonArray.Length; i++)
            {
                UIItemButton item_button = itemButtonArray[i];
                if (item_button.itemId == item_id)
                {
                    return item_button;
                }
            }

            return null;
        }
    }
}
