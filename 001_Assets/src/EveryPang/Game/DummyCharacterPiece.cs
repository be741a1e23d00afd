/*
 * A dummy that calls Destroy once its cell is gone or is no longer covered by a front or a skin;
 * its Destroy overload taking an effect flag has an empty body.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class DummyCharacterPiece : DummyBase
    {
        protected override void Update()
        {
            if (null == this.linkCell || (null == this.linkCell.linkFront && null == this.linkCell.linkSkin))
            {
                this.Destroy();
            }
        }

        public override void Destroy(bool effect_)
        {
        }
    }
}
