/*
 * A description popup that adds nothing to the base class beyond reporting its popup type.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class popSpecialPuzzleDesc : uOutGamePopUpUIAnimationBase
    {
        public override eOutGamePopUpUIType GetUIType()
        {
            return eOutGamePopUpUIType.POP_SpecialPuzzleDesc;
        }
    }
}
