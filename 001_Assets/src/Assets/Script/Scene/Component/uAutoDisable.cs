/*
 * Deactivates its object TimeOut seconds of game time after each enable; enabled at 10 with
 * TimeOut 1, it hides once Time.time passes 11.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class uAutoDisable : MonoBehaviour
    {
        public float TimeOut = 1f;
        float endtime;
        private void OnEnable()
        {
            endtime = Time.time + TimeOut;
        }
        private void Update()
        {
            if (Time.time > endtime)
                gameObject.SetActive(false);
        }
    }
}
