/*
 * A popup that adds only its UI type to the animated popup base.
 */
using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
    public class popFirstChapterReward : uOutGamePopUpUIAnimationBase 
    {
        public override eOutGamePopUpUIType GetUIType() { return eOutGamePopUpUIType.POP_FirstChapterReward; }
    }
}
