/*
 * Declares TestManager, an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using LitJson;

namespace EveryPang.Game
{
    public class TestManager : MonoBehaviour
    {
    }
}
