/*
 * Stores the editable settings of one board cell: its kind, four background indices, the weighted
 * match blocks it spawns, extra block spawn rules and a pair of portal records. Init resets
 * everything in place and keeps the same array and list instances. Clone builds a new cell and
 * deep-copies the nested objects and lists. CopyCellData and CopyPortalData split the copy in two,
 * so cell settings and portal links can be transferred separately.
 */
using System;
using System.Collections.Generic;

using MyData;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    [Serializable]
    public class CellInfo : ICloneable
    {
        /// <summary>
        /// EMPTY is 0, so a freshly constructed CellInfo is EMPTY; the aliases share that value and
        /// compare equal to it.
        /// </summary>
        public enum Type
        {
            EMPTY,          // 출입 불가능한 셀
            BASE,           // 일반 셀
            CREATE,         // 생성 셀
            OUT,            // 배출 셀
            NONE = EMPTY, DISABLED = EMPTY, DISABLE = EMPTY,   // 이전 버전의 이름
        }

        public class PortalInfo : ICloneable
        {
            /// <summary>
            /// EMPTY, value 0, marks a cell with no portal and is what Init restores.
            /// </summary>
            public enum Type
            {
                EMPTY,      // X
                TYPE_0,     // ▼
                TYPE_1,     // ▲
                NONE = EMPTY,
            }

            //--------------------------------------------------------------------------------------------------
            public Type type;
            public Define.Point linkCoord = Define.Point.Zero();

            //--------------------------------------------------------------------------------------------------
            public void Init()
            {
                type = Type.EMPTY;
                linkCoord = Define.Point.Zero();
			}

			//--------------------------------------------------------------------------------------------------
			public object Clone()
            {
                return MemberwiseClone();
            }
        }

        public class CreateExtraBlockInfo : ICloneable
        {
            public enum Type
            {
                LINE,
                BIG,
                BUTTERFLY,
                RAINBOW,
                POISON_MUSHROOM,
                BLOCK_ROCKS
            }

            //--------------------------------------------------------------------------------------------------
            public Type type;
            public int prob;
            public int blockRocksCursor;

            //--------------------------------------------------------------------------------------------------
            public CreateExtraBlockInfo()
            {
                type = Type.LINE;
                prob = 0;
                blockRocksCursor = 0;
            }

            //--------------------------------------------------------------------------------------------------
            public CreateExtraBlockInfo(Type type_, int prob_, int block_rocks_cursor)
            {
                type = type_;
                prob = prob_;
                blockRocksCursor = block_rocks_cursor;
            }

            //--------------------------------------------------------------------------------------------------
            public object Clone()
            {
                // Builds a new instance through the three-argument constructor, which copies the
                // same three fields a memberwise copy would.
                CreateExtraBlockInfo info = new CreateExtraBlockInfo(type, prob, blockRocksCursor);

                return info;
            }
        }

        public Type type;
        /// <summary>
        /// Always four entries. Init zeroes them in place, and both Clone and CopyCellData replace
        /// the array with a copy, so two cells never share it.
        /// </summary>
        public int[] bgIndex = new int[4];
        public bool independent;
        public bool dropMaterialBlock;
        public bool dropExtraBlock;
        public bool visibleCreateCell;
        /// <summary>
        /// Each cell owns its own instance; Clone and CopyCellData replace it with a deep copy
        /// rather than sharing the source's.
        /// </summary>
        public CreateMatchBlockInfo createMatchBlockInfo = new CreateMatchBlockInfo();
        public PortalInfo portalInfoIn = new PortalInfo();
        public PortalInfo portalInfoOut = new PortalInfo();
        public bool createExtraBlock;
        public List<CreateExtraBlockInfo> createExtraBlockInfoList = new List<CreateExtraBlockInfo>();
        public int createExtraBlocklimitCount;

        [Obsolete("Unused in the file version 4 or above.")]
        public bool showPortal; // 아래 portalLinkCellCoord를 사용하면 해당 셀 좌표의 포탈이 보여지므로, 해당 좌표가 Zero일때 보여졌던 동작을 구현하기 위해 임시로 추가

        [Obsolete("Unused in the file version 4 or above.")]
        public Define.Point portalLinkCellCoord = Define.Point.Zero();

        //--------------------------------------------------------------------------------------------------
        public CellInfo()
        {

        }

        //--------------------------------------------------------------------------------------------------
        public void Init()
        {
            // Resets in place rather than allocating, so any references held to bgIndex, the
            // nested infos or the list stay valid.
            type = Type.EMPTY;
            for (int i = 0; i < bgIndex.Length; i++)
            {
                bgIndex[i] = 0;
            }
            independent = false;
            dropMaterialBlock = false;
            visibleCreateCell = false;
            createMatchBlockInfo.Init();
            portalInfoIn.Init();
            portalInfoOut.Init();
            createExtraBlock = false;
            createExtraBlockInfoList.Clear();
            createExtraBlocklimitCount = 0;
            portalLinkCellCoord = Define.Point.Zero();
            showPortal = false;
        }

        //--------------------------------------------------------------------------------------------------
        public object Clone()
        {
            // The new cell's field initializers supply an empty extra-block list, which the loop
            // below fills with a clone of each entry.
            CellInfo info = new CellInfo();
            info.type = type;
            info.bgIndex = (int[])bgIndex.Clone();
            info.independent = independent;
            info.dropMaterialBlock = dropMaterialBlock;
            info.visibleCreateCell = visibleCreateCell;
            info.createMatchBlockInfo = (CreateMatchBlockInfo)createMatchBlockInfo.Clone();
            info.portalInfoIn = (PortalInfo)portalInfoIn.Clone();
            info.portalInfoOut = (PortalInfo)portalInfoOut.Clone();
            info.createExtraBlock = createExtraBlock;
            for (int i = 0; i < createExtraBlockInfoList.Count; i++)
            {
                info.createExtraBlockInfoList.Add((CreateExtraBlockInfo)createExtraBlockInfoList[i].Clone());
            }
            info.createExtraBlocklimitCount = createExtraBlocklimitCount;
            info.portalLinkCellCoord = portalLinkCellCoord;
            info.showPortal = showPortal;

            return info;
        }

        //--------------------------------------------------------------------------------------------------
        public void CopyCellData(CellInfo cell_info)
        {
            // Overwrites the cell settings from cell_info but leaves both portal records and the
            // two obsolete fields untouched; call CopyPortalData as well for a full copy.
            type = cell_info.type;
            bgIndex = (int[])cell_info.bgIndex.Clone();
            independent = cell_info.independent;
            visibleCreateCell = cell_info.visibleCreateCell;
            dropMaterialBlock = cell_info.dropMaterialBlock;
            createMatchBlockInfo = (CreateMatchBlockInfo)cell_info.createMatchBlockInfo.Clone();
            createExtraBlock = cell_info.createExtraBlock;
            // Cleared before refilling, so this cell's old entries don't survive alongside the
            // copied ones.
            createExtraBlockInfoList.Clear();
            for (int i = 0; i < cell_info.createExtraBlockInfoList.Count; i++)
            {
                createExtraBlockInfoList.Add((CreateExtraBlockInfo)cell_info.createExtraBlockInfoList[i].Clone());
            }
            createExtraBlocklimitCount = cell_info.createExtraBlocklimitCount;
        }

		//--------------------------------------------------------------------------------------------------
		public void CopyPortalData(CellInfo cell_info)
        {
            // Assigns fresh clones rather than the source's objects, so the two cells never hold
            // the same PortalInfo instance.
            portalInfoIn = (PortalInfo)cell_info.portalInfoIn.Clone();
            portalInfoOut = (PortalInfo)cell_info.portalInfoOut.Clone();
        }
    }
}
