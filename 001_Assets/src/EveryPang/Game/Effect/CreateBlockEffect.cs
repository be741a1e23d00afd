/*
 * This flying effect carries a block definition along a curved path to a target cell and rewrites
 * that cell's block on arrival. Init sets the target, randomizes the curve's control points and
 * restarts the animator, particles and step timer. Update moves along the curve for 0.8 seconds,
 * applies the change, hides the sprite and waits for particleCount to reach zero before
 * deactivating. OnEnable and OnDisable keep the static totalCount equal to the number of active
 * instances, which the block-creation skills poll.
 */
using EveryPang.Game.Define;
using MyData.Data;
using Evdanix;
using UnityEngine;
using ObjectType = EveryPang.Game.Define.ObjectType;

namespace EveryPang.Game
{
    public class CreateBlockEffect : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public ParticleSystem particleEffect;
        public Animator animator { get; private set; }
        public Cell targetCell { get; private set; }
        public BlockInfo blockInfo { get; private set; }
        public Vector3 startPos { get; private set; }
        public Vector3 endPos { get; private set; }
        public static int totalCount { get; private set; }

        /// <summary>
        /// These are the outer control points of the spline, set in Init on the same random side.
        /// </summary>
        private Vector3 _point1;
        private Vector3 _point2;
        private int _step;
        private float _stepTime;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            animator.enabled = true;
            ++totalCount;
        }

        private void OnDisable()
        {
            --totalCount;
        }

        private void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    {
                        // Squaring percent eases the motion in: at 0.4 seconds percent is 0.5 and
                        // the curve parameter is 0.25, so the effect starts slow and speeds up
                        // toward the cell.
                        float percent = _stepTime / 0.8f;

                        if (percent < 1.0f)
                        {
                            transform.position = Util.GetSplineCurve(_point1, startPos, endPos, _point2, percent * percent);
                        }
                        else
                        {
                            transform.position = endPos;
                            // The cell is checked again on arrival because its block may have
                            // changed or gone during the flight; anything but a plain match block
                            // with no special is left as is.
                            BlockBase block = targetCell.linkBlock;
                            if (block != null)
                            {
                                if (block.blockInfo.IsMatchBlock())
                                {
                                    if (block.blockInfo.special == BlockInfo.Special.NONE)
                                    {
                                        // A rainbow target replaces the block object entirely,
                                        // while other types reuse the existing block.
                                        if (blockInfo.type == BlockInfo.Type.RAINBOW)
                                        {
                                            block.Destroy();

                                            targetCell.CreateBlock(blockInfo);
                                            targetCell.linkBlock.SetAdvent(false);
                                        }
                                        else
                                        {
                                            // This is reached only after IsMatchBlock passed
                                            // above.
                                            BlockMatch match = (BlockMatch)block;

                                            // With type NONE only the special is applied, and the
                                            // block keeps its own type; otherwise the whole
                                            // definition is set.
                                            if (blockInfo.type == BlockInfo.Type.NONE)
                                            {
                                                match.SetSpecial(blockInfo.special);
                                            }
                                            else
                                            {
                                                match.SetBlock(blockInfo);
                                            }
                                        }
                                    }
                                }
                            }
                            // The sprite and animator stop while the object stays active, so the
                            // burst particles can finish in step 1.
                            sprite.enabled = false;
                            animator.enabled = false;

                            GameObject obj = GameObjectManager.I.CreateGameObject("Effect", "BlockEffect-Special_Normal");
                            obj.transform.SetParent(GameManager.I.root);
                            obj.transform.position = targetCell.transform.position;
                            obj.SetActive(true);

                            SetStep(1);

                            GameSoundManager.I.PlaySound("FX", "congratulation");
                        }
                    }
                    break;

                case 1:
                    {
                        if (particleEffect.particleCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }

        public void Init(Cell target_cell, BlockInfo block_info, Vector3 start_pos, Vector3 end_pos)
        {
            const float middleDistance = 1500f;
            const float endDistance = 500f;
            // flag is 1 when Util.GetPercent() is below 50 and -1 otherwise; it picks the side the
            // path bows to, and both control points use it.
            int flag = Util.GetPercent() < 50f ? 1 : -1;

            targetCell = target_cell;
            blockInfo = block_info;
            startPos = start_pos;
            endPos = end_pos;

            // _point1 sits between 750 and 1500 units sideways and 250 to 500 below the start;
            // _point2 sits the same range sideways and 250 to 500 above the end.
            _point1 = startPos + new Vector3(Util.RandomMinMax(middleDistance * 0.5f, middleDistance) * flag, -Util.RandomMinMax(endDistance * 0.5f, endDistance), 0f);
            _point2 = endPos + new Vector3(Util.RandomMinMax(middleDistance * 0.5f, middleDistance) * flag, Util.RandomMinMax(endDistance * 0.5f, endDistance), 0f);

            transform.position = startPos;
            // Activating here fires OnEnable when the object was inactive, which counts it and
            // re-enables the animator that was stopped in the last run.
            gameObject.SetActive(true);
            sprite.enabled = true;
            particleEffect.Play();
            animator.Play("CreateBlock", 0, 0f);

            GameSoundManager.I.PlaySound("FX", "build-collect");

            SetStep(0);
        }

        private void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0f;
        }
    }
}
