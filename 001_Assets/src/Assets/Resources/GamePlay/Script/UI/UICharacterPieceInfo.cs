/*
 * Polls every frame and shows the character piece icon once the game manager's find flag becomes
 * nonzero; nothing here hides it again.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
    public class UICharacterPieceInfo : MonoBehaviour
    {
        public UI2DSprite characterPieceIcon;   // 캐릭조각 아이콘

        ////////////////////////////////
        // MonoBehaviour Function
        ////////////////////////////////
        void Update()
        {
            if(characterPieceIcon.gameObject.activeSelf) return ;
            if(GameManager.I.characterPieceFindFlag == 0) return ;
            characterPieceIcon.gameObject.SetActive(true);
        }
    }
}
