/*
 * Holds a confirm-button type together with a character's table row and the player's own record of
 * that character.
 */
namespace EveryPang.OutGame
{
    using MyData.Data;

    public class ClickPopupData
    {
        public char_info charData;
        public popCharInfo.ConfirmBtnType popupType;
        public mst_character tableData;

        public ClickPopupData(popCharInfo.ConfirmBtnType type, mst_character tabledata, char_info chardata)
        {
            this.popupType = type;
            this.tableData = tabledata;
            this.charData = chardata;
        }
    }
}
