/*
 * Another hedgehog boss variant that inherits all behaviour from BossHedgehogBase unchanged.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class BossHedgehogFront : BossHedgehogBase
    {
    }
}
