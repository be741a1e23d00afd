/*
 * Main-screen UI base whose OpenUI override defers to uOutGameUIBase.OpenUI.
 */
using UnityEngine;

namespace NewOutGame
{
    public class uOutGameMainUIBase : uOutGameUIBase
    {
        public override void OpenUI()
        {
            base.OpenUI();
        }
    }

}
