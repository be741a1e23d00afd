/*
 * Popup UI base that adds no members to uOutGameUIBase.
 */
using UnityEngine;

namespace NewOutGame
{
    public class uOutGamePopUpUIBase : uOutGameUIBase
    {
    }

}
