/*
 * A tab that shows its state by switching one UISprite between tabOnSprite_ and tabOffSprite_.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uTab_SpriteChange : uTabBase
    {
        [SerializeField]
        private UISprite sprite_;
        [SerializeField]
        private string tabOffSprite_;
        [SerializeField]
        private string tabOnSprite_;

        #region Unity Event
        public override void SetTabOn(bool _on)
        {
            base.SetTabOn(_on);
            if(_on == true)
            {
                sprite_.spriteName = tabOnSprite_;
            }
            else
            {
                sprite_.spriteName = tabOffSprite_;
            }
            // Resizes the widget to the new sprite's own size, so on and off sprites of different
            // sizes each show unscaled.
            sprite_.MakePixelPerfect();
        }
        #endregion
    }
}
