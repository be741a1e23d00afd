/*
 * Devices that spread hypnosis skins onto neighbouring cells. Each enabled instance registers
 * itself in a static list. The static CreateHypnosis picks one target among all devices'
 * neighbours, and the chosen device plays its create clip. The OnCreateHypnosis animation event
 * then spawns the skin, links it to the cell and updates the mission count. The static createFlag
 * stays true from the start of the clip until that event has run.
 */
using UnityEngine;
using System.Collections.Generic;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class DeviceHypnotics : DeviceBase
    {
        /// <summary>
        /// OnEnable adds and OnDisable removes each instance, so the list holds the currently
        /// enabled devices.
        /// </summary>
        public static List<DeviceHypnotics> hypnoticsList = new List<DeviceHypnotics>();
        public static bool createFlag = false;

        /// <summary>
        /// Set by the instance CreateHypnosis and read by the animation event, so the event acts on
        /// the cell chosen before the clip started.
        /// </summary>
        Cell _targetCell;

        public Animator animator { get; protected set; }

        protected override void Awake()
        {
            base.Awake();

            this.animator = this.GetComponent<Animator>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            hypnoticsList.Add(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            hypnoticsList.Remove(this);
        }

        public override void SetDevice(DeviceInfo device_info)
        {
            base.SetDevice(device_info);

            this.animator.Play("Device_Hypnotics-Idle", 0, 0.0f);
        }

        public void CreateHypnosis(Cell target_cell)
        {
            _targetCell = target_cell;
            createFlag = true;

            this.animator.Play("Device_Hypnotics-Create", 0, 0.0f);
        }

        //------------------------------------------------------------------------------------
        // animation event
        //------------------------------------------------------------------------------------
        void OnCreateHypnosis()
        {
            GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Object", "Skin_Hypnosis");
            obj.transform.SetParent(GameStageManager.I.skinRoot);
            obj.transform.position = _targetCell.transform.position;

            SkinInfo skin_info = new SkinInfo();
            skin_info.type = SkinInfo.Type.HYPNOSIS;
            skin_info.level = 1;

            SkinBase skin_base = obj.GetComponent<SkinBase>();
            skin_base.SetSkin(skin_info);

            // The cell's block refreshes its animation right after the skin is linked; the
            // selection only accepted cells that held a block.
            _targetCell.SetLinkSkin(skin_base);
            _targetCell.linkBlock.UpdateAnimation();

            // On a RemoveHypnosis mission, each new skin raises the number still to be removed by
            // one.
            if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.RemoveHypnosis)
                ++GameManager.I.missionBoard.missionBoardInfo.remainCount;

            createFlag = false;

            Evdanix.GameSoundManager.I.PlaySound("FX", "game-hypnosis_add");
        }

        //------------------------------------------------------------------------------------
        // create hypnosis
        //------------------------------------------------------------------------------------
        public static void CreateHypnosis()
        {
            List<HypnoticsInfo> top_list = new List<HypnoticsInfo>();
            List<HypnoticsInfo> rest_list = new List<HypnoticsInfo>();

            // Starting at a random device and stepping with wrap-around visits every device once.
            // For example, with 3 devices and start 1 the order is 1, 2, 0. With no devices the
            // loop body never runs and nothing is chosen.
            int idx = Random.Range(0, hypnoticsList.Count);
            for (int i = 0; i < hypnoticsList.Count; i++)
            {
                DeviceHypnotics hypnotics = hypnoticsList[idx];

                Cell cell = hypnotics.linkCell;
                Cell[] cell_array = new Cell[4] { cell.topCell, cell.bottomCell, cell.leftCell, cell.rightCell };

                for (int j = 0; j < 4; j++)
                {
                    Cell target_cell = cell_array[j];

                    if (null == target_cell)
                        continue;

                    //--------------------------------------------------
                    // not broken, blockType is normal only
                    //--------------------------------------------------
                    if (eCellType.NOT_BROKEN == target_cell.cellInfo.type)
                        continue;

                    if (null != target_cell.linkFront)
                        continue;

                    if (null != target_cell.linkSkin)
                        continue;

                    if (null == target_cell.linkBlock)
                        continue;

                    if (false == target_cell.linkBlock.blockInfo.IsMatchBlock())
                        continue;

                    // Candidates holding plain blocks (special 0) go to the preferred list;
                    // special blocks are used only when no plain candidate exists next to any
                    // device. A cell next to two devices is added once per device, which raises
                    // its chance of being picked.
                    if (0 == target_cell.linkBlock.blockInfo.special)
                        top_list.Add(new HypnoticsInfo(hypnotics, target_cell));
                    else
                        rest_list.Add(new HypnoticsInfo(hypnotics, target_cell));
                }

                idx = (++idx) % hypnoticsList.Count;
            }

            if (top_list.Count > 0)
            {
                idx = Random.Range(0, top_list.Count);
                HypnoticsInfo info = top_list[idx];
                info.hypnotics.CreateHypnosis(info.cell);
            }
            else
            {
                if (rest_list.Count > 0)
                {
                    idx = Random.Range(0, rest_list.Count);
                    HypnoticsInfo info = rest_list[idx];
                    info.hypnotics.CreateHypnosis(info.cell);
                }
            }
        }

        class HypnoticsInfo
        {
            public DeviceHypnotics hypnotics { get; private set; }
            public Cell cell { get; private set; }

            public HypnoticsInfo(DeviceHypnotics hypnotics_, Cell cell_)
            {
                this.hypnotics = hypnotics_;
                this.cell = cell_;
            }
        }
    }
}
