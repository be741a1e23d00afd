/*
 * Shows a portal marker on a cell that creates extra blocks, picking its sprite from the first
 * extra-block entry, and replays the portal clip from its start on layer 0 when asked.
 */
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class CreatePortal : MonoBehaviour
    {
        public Evdanix.MultipleSprite objectSprite;
        public Animator animator { get; private set; }

        void Awake()
        {
            this.animator = this.GetComponent<Animator>();
        }

        public void Init(CellInfo cell_info)
        {
            // Both guards return before SetActive, so the object's active state is left as it was;
            // a portal is switched on only for cells flagged to create blocks that have at least
            // one entry.
            if (false == cell_info.createExtraBlock)
                return;

            if (0 == cell_info.createExtraBlockInfoList.Count)
                return;

            this.gameObject.SetActive(true);

            CellInfo.CreateExtraBlockInfo.Type type = cell_info.createExtraBlockInfoList[0].type;

            this.objectSprite.SetSprite((int)type);
        }

        public void PlayAnimation()
        {
            this.animator.Play("CreatePortal", 0, 0.0f);
        }
    }
}
