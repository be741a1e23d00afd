/*
 * A flying bonus effect for the final fever phase. Init sends a sprite from a start to an end
 * position; on arrival it converts the target cell's block, awards 3000 points and spawns a score
 * label and a special effect. It then waits for its particles to die out before deactivating. The
 * static totalCount tracks how many instances are currently enabled, going up in OnEnable and down
 * in OnDisable.
 */
using UnityEngine;
using Evdanix;

namespace EveryPang.Game
{
    public class UILastFeverBonusEffect : MonoBehaviour
    {
        public UI2DSprite ui2dSprite;
        public ParticleSystem particleEffect;

        private int _step;          // 스텝
        private float _stepTime;    // 스텝 타임

        //
        // Properites
        //
        public Animator animator { get; private set; }  // 에니메이터
        public Cell targetCell { get; private set; }    // 목표 셀
        public BlockInfo blockInfo { get; private set; }// 블럭 정보
        public Vector3 startPos { get; private set; }   // 시작 위치
        public Vector3 endPos { get; private set; }     // 종료 위치
        public static int totalCount { get; private set; }    // 전체 카운트

        //
        // MonoBehaviour Functions
        //
        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        // Use this for initialization
        void OnEnable()
        {
            // The animator is re-enabled because arrival in step 0 switches it off.
            animator.enabled = true;
            totalCount++;
        }

        void OnDisable()
        {
            totalCount--;
        }

        // Update is called once per frame
        void Update()
        {
            _stepTime += Time.deltaTime;
            switch (_step)
            {
                case 0:
                    // The flight lasts 0.5 s; position eases in with r squared while scale grows
                    // linearly. Example: after 0.25 s, r is 0.5, the sprite is 25% of the way
                    // along and its scale is 0.75.
                    float r = _stepTime / 0.5f;
                    if (r < 1.0f)
                    {
                        transform.position = Vector3.Lerp(startPos, endPos, r * r);
                        transform.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1.0f), Vector3.one, r);
                    }
                    else
                    {
                        transform.position = endPos;
                        transform.localScale = Vector3.one;

                        BlockBase block_base = targetCell.linkBlock;
                        // Only a plain match block with no special is changed; otherwise the
                        // target is left alone, but the score and effects still happen.
                        if (block_base != null && block_base.blockInfo.IsMatchBlock() && block_base.blockInfo.special == SpecialBlockType.NONE)
                        {
                            BlockMatch block_match = (BlockMatch)block_base;
                            // A SPECIAL_ITEM info only adds its special to the existing block; any
                            // other info is passed to SetBlock.
                            if (blockInfo.type == BlockType.SPECIAL_ITEM)
                            {
                                block_match.SetSpecial(blockInfo.special);
                            }
                            else
                            {
                                block_match.SetBlock(blockInfo);
                            }
                        }

                        // The sprite and animator go off, but the object stays active so its
                        // particles can finish.
                        ui2dSprite.enabled = false;
                        animator.enabled = false;

                        GameManager.I.AddScore(3000);

                        GameObject go = GameObjectManager.I.CreateGameObject("UI", "UIScoreText");
                        go.transform.SetParent(GameUIManager.I.uiNumberTextRoot);
                        go.transform.position = GameUIManager.WorldToUI(targetCell.transform.position);
                        go.transform.localScale = Vector3.one;
                        go.GetComponent<UIScoreText>().SetScore(blockInfo.type, 3000);

                        // Create Special Effect
                        GameObject eff = GameObjectManager.I.CreateGameObject("Effect","BlockEffect-Special_Normal");
                        eff.transform.SetParent(GameManager.I.root);
                        eff.transform.position = targetCell.transform.position;
                        eff.SetActive(true);

                        SetStep(1);

                        GameSoundManager.I.PlaySound("FX", "gem-special");
                    }
                    break;
                case 1:
                    {
                        // Deactivation waits until no particles remain; it also decrements
                        // totalCount through OnDisable.
                        if (particleEffect.particleCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                        break;
                    }
            }
        }


        //
        // Functions
        //
        public void Init(Cell target_cell, BlockInfo block_info, Vector3 start_pos, Vector3 end_pos)
        {
            targetCell = target_cell;
            blockInfo = block_info;
            startPos = start_pos;
            endPos = end_pos;
            transform.position = startPos;
            transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
            // Activating before Play lets OnEnable run first, which re-enables the animator and
            // counts this instance.
            gameObject.SetActive(true);
            ui2dSprite.enabled = true;
            particleEffect.Play();

            animator.Play("Effect-LastFeverBonus", 0, 0.0f);

            SetStep(0);
        }

        private void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }
    }
}
