/*
 * Tracks package sale deadlines from server data and turns each remaining-seconds value into an
 * absolute Time.realtimeSinceStartup deadline, so the code can tell whether a package can still be
 * bought.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    public class PackageRemainTime
    {
        public PackageRemainTime()
        {
        }

        /// <summary>
        /// currentData and EndTime come from the first entry. The table keeps the first deadline
        /// seen for each package_id; for example, remain_time 3600 received at 100 gives 3700. When
        /// there are no entries, the table is empty and EndTime keeps its earlier value.
        /// </summary>
        public void SetServerData(package_remain_time[] data)
        {
            currentData = null;
            serverData = data;
            if (this.serverData != null && this.serverData.Length > 0)
            {
                currentData = serverData[0];
                EndTime = Time.realtimeSinceStartup + currentData.remain_time;
            }

            PackageEndTImeTable = new Dictionary<int, float>();
            if (data == null)
                return;

            for (int i = 0; i < data.Length; ++i)
            {
                if (!PackageEndTImeTable.ContainsKey(data[i].package_id))
                {
                    PackageEndTImeTable.Add(data[i].package_id, Time.realtimeSinceStartup + data[i].remain_time);
                }
            }
        }

        public package_remain_time[] serverData { get; private set; }
        public package_remain_time currentData { get; private set; }
        public Dictionary<int, float> PackageEndTImeTable { get; set; }

        public float EndTime { get; private set; }

        /// <summary>
        /// True only while the current time is before the package's deadline. Unknown packages, and
        /// a table that was never built, give false.
        /// </summary>
        public bool IsPossibleByu(int packageid)
        {
            if (PackageEndTImeTable == null)
                return false;

            if(PackageEndTImeTable.ContainsKey(packageid))
            {
                return Time.realtimeSinceStartup < PackageEndTImeTable[packageid];
            }
            return false;
        }
    }
}
