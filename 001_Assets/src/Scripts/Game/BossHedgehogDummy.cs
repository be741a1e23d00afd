/*
 * Hedgehog boss variant that adds nothing to BossHedgehogBase's behaviour.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class BossHedgehogDummy : BossHedgehogBase
    {
    }
}
