/*
 * Exposes serialized map entries through a singleton. Awake registers the instance and copies
 * tableInfo_ into a dictionary keyed by array position rather than by mapID_, and GetMapCount
 * returns the array length. Instance_ stays null until a MapTable has run Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    [System.Serializable]
    public class MapTableInfo
    {
        public int mapID_;
    }

    public class MapTable : MonoBehaviour
    {
        static MapTable instance_ = null;
        public static MapTable Instance_
        {
            get { return instance_; }
        }

        [SerializeField]
        MapTableInfo[] tableInfo_;

        Dictionary<int, MapTableInfo> dicCachedMapInfo_ = new Dictionary<int, MapTableInfo>();

        /// <summary>
        /// 캐싱된 맵 정보 캐시.
        /// </summary>
        public Dictionary<int, MapTableInfo> DicCachedMapInfo_
        {
            get { return dicCachedMapInfo_; }
        }


        void Awake()
        {
            instance_ = this;

            if (tableInfo_ != null)
            {
                for (int i = 0; i < tableInfo_.Length; i++)
                {
                    MapTableInfo curMapInfo = tableInfo_[i];
                    dicCachedMapInfo_.Add(i, curMapInfo);
                }
            }
            
        }

        public int GetMapCount()
        {
            return tableInfo_.Length;
        }
    }
}
