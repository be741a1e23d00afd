/*
 * Keeps ad counters and the next ad time as a whole-second deadline on the
 * Time.realtimeSinceStartup clock.
 */
using UnityEngine;
using LitJson;

namespace EveryPang.OutGame
{
    public class EtcInfo
    {
        public int adCount;
        public int adRemainTime;
        public int adNextRemainTime;

        public EtcInfo()
        {
        }

        public int GetNextRemainTimeSecond()
        {
            return (int)(this.adNextRemainTime - Time.realtimeSinceStartup);
        }

        public void SetNextRemainTimeSecond(int nextRemainTime)
        {
            // The current time is truncated first: 30 seconds at 12.7 stores 42, which later reads
            // back as 21 at time 20.5.
            this.adNextRemainTime = (int)Time.realtimeSinceStartup + nextRemainTime;
        }
    }
}
