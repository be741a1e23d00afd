/*
 * Holds a weighted list of block types that a spawning cell draws from, and picks one at random in
 * proportion to each entry's prob. Default seeds six colour types at equal weight. AddBlockNotUsed
 * and AddBlockNotUsedAll top the list up with colours from WATSON to BOBO that it lacks.
 * GetBlockType performs the draw. Clone and the copy constructor deep-copy every entry, so a
 * copied list can be edited without touching the source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using MyData;

namespace EveryPang.Game
{
    [Serializable]
    public class CreateMatchBlockInfo : ICloneable
    {
        //--------------------------------------------------------------------------------------------------
        [Serializable]
        public class BlockData : ICloneable
        {
            //--------------------------------------------------------------------------------------------------
            public BlockInfo.Type type;
            public int prob;

            //--------------------------------------------------------------------------------------------------
            public BlockData()
            {
                type = BlockInfo.Type.NONE;
                prob = 0;
            }

            //--------------------------------------------------------------------------------------------------
            public BlockData(BlockInfo.Type type_, int prob_)
            {
                type = type_;
                prob = prob_;
            }

            //--------------------------------------------------------------------------------------------------
            public object Clone()
            {
                return MemberwiseClone();
            }
        }

        /// <summary>
        /// Entry order decides which cumulative band each entry owns in GetBlockType.
        /// </summary>
        public List<BlockData> blockDataList = new List<BlockData>();

        //--------------------------------------------------------------------------------------------------
        public CreateMatchBlockInfo()
        {
            Init();
        }

        //--------------------------------------------------------------------------------------------------
        public CreateMatchBlockInfo(CreateMatchBlockInfo create_block_info)
        {
            blockDataList.Clear();
            for (int i = 0; i < create_block_info.blockDataList.Count; i++)
            {
                // BlockData holds only an enum and an int, so each cloned entry is independent of
                // the source list.
                blockDataList.Add((BlockData)create_block_info.blockDataList[i].Clone());
            }
        }

        //--------------------------------------------------------------------------------------------------
        public void Init()
        {
            blockDataList.Clear();
        }

        //--------------------------------------------------------------------------------------------------
        public void Default()
        {
            // BOBO is left out, so each of the six colours has a 100-in-600 chance in
            // GetBlockType.
            blockDataList.Clear();
            blockDataList.Add(new BlockData(BlockInfo.Type.WATSON, 100));
            blockDataList.Add(new BlockData(BlockInfo.Type.HOOD, 100));
            blockDataList.Add(new BlockData(BlockInfo.Type.TOTO, 100));
            blockDataList.Add(new BlockData(BlockInfo.Type.YOYO, 100));
            blockDataList.Add(new BlockData(BlockInfo.Type.LUNA, 100));
            blockDataList.Add(new BlockData(BlockInfo.Type.KUKU, 100));
        }

        //--------------------------------------------------------------------------------------------------
        public void AddBlockNotUsed()
        {
            // Seven is the number of colours from WATSON (2) to BOBO (8). With fewer entries at
            // least one of them is missing, so type_list below can't be empty and Random.Range
            // gets a non-empty range.
            if (blockDataList.Count >= 7)
            {
                return;
            }

            List<BlockInfo.Type> type_list = new List<BlockInfo.Type>();

            for (int i = (int)BlockInfo.Type.WATSON; i <= (int)BlockInfo.Type.BOBO; i++)
            {
                bool exist_block = false;
                for (int j = 0; j < blockDataList.Count; j++)
                {
                    if (blockDataList[j].type == (BlockInfo.Type)i)
                    {
                        exist_block = true;
                        break;
                    }
                }
                if (exist_block == false)
                {
                    type_list.Add((BlockInfo.Type)i);
                }
            }

            // Range with int arguments excludes the maximum, so random is always a valid index
            // into type_list.
            int random = UnityEngine.Random.Range(0, type_list.Count);
            blockDataList.Add(new BlockData(type_list[random], 100));
        }
        //--------------------------------------------------------------------------------------------------

        public void AddBlockNotUsedAll()
        {
            if (blockDataList.Count >= 7)
            {
                return;
            }

            // Adds every missing colour at weight 100, in enum order, with no random choice.
            for (int i = (int)BlockInfo.Type.WATSON; i <= (int)BlockInfo.Type.BOBO; ++i)
            {
                bool exist_block = false;
                for (int j = 0; j < blockDataList.Count; ++j)
                {
                    if (blockDataList[j].type == (BlockInfo.Type)i)
                    {
                        exist_block = true;
                        break;
                    }
                }
                if (exist_block == false)
                {
                    blockDataList.Add(new BlockData((BlockInfo.Type)i, 100));
                }
            }
        }
        //--------------------------------------------------------------------------------------------------

        public BlockInfo.Type GetBlockType()
        {
            // The first pass sums the weights. Example: weights 100, 100 and 50 give 250. A roll
            // of 180 passes the first running total of 100 and stops at 200, returning the second
            // entry.
            int prob_total = 0;
            for (int i = 0; i < blockDataList.Count; i++)
            {
                BlockData data = blockDataList[i];
                prob_total += data.prob;
            }

            // Range excludes prob_total, so the roll stays below the final running total and the
            // loop returns for any positive total.
            int random = UnityEngine.Random.Range(0, prob_total);
            int total_prob = 0;
            for (int i = 0; i < blockDataList.Count; i++)
            {
                BlockData data = blockDataList[i];
                total_prob += data.prob;
                if (total_prob > random)
                {
                    return data.type;
                }
            }

            // Reached when the total is zero, as with an empty list or all-zero weights, so the
            // result falls back to WATSON.
            return BlockInfo.Type.WATSON;
        }

        //--------------------------------------------------------------------------------------------------
        public object Clone()
        {
            CreateMatchBlockInfo info = new CreateMatchBlockInfo(this);

            return info;
        }
    }
}
