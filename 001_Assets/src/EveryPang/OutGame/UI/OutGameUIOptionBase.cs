/*
 * Base class with no members for option objects passed to out-game UI hooks.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class OutGameUIOptionBase
    {

    }
}
