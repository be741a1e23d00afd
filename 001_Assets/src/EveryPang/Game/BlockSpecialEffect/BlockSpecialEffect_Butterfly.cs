/*
 * Flies a butterfly from the benchmark cell to a target cell and clears a three-cell line there,
 * either vertical or horizontal as chosen at random in Init. In step 0, Update starts the flight
 * and then idles on step 99 until the 1.5-second path tween calls SetStep(1). Step 1 plays the
 * action animation and sound. Step 2 removes the line and damages the boss 0.2 seconds later, and
 * step 3 deactivates the effect once the animation finishes.
 */
using DG.Tweening;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    public class BlockSpecialEffect_Butterfly : BlockSpecialEffectBase
    {
        /// <summary>
        /// Axis of the three-cell line removed at the target.
        /// </summary>
        public enum Type
        {
            VERTICAL,
            HORIZONTAL
        }

        /// <summary>
        /// Sprite rotated in Init to show the chosen axis: unrotated for VERTICAL, 90 degrees about
        /// z for HORIZONTAL.
        /// </summary>
        public SpriteRenderer cross;

        public Type type { get; private set; }

        public const float moveRange = 30;
        public const float moveTime = 1.5f;

        private void Update()
        {
            _stepTime += UnityEngine.Time.deltaTime;

            switch (_step)
            {
                case 0:
                    SetTargetCell();

                    Vector3 dir = targetCell.transform.position - benchmarkCell.transform.position;

                    // Jittered path with exact endpoints and seven points at eighths of the way,
                    // each offset by up to ±moveRange on x and y.
                    Vector3[] paths = new Vector3[9];

                    paths[0] = benchmarkCell.transform.position;
                    paths[1] = paths[0] + (dir * 0.125f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[2] = paths[0] + (dir * 0.25f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[3] = paths[0] + (dir * 0.375f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[4] = paths[0] + (dir * 0.5f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[5] = paths[0] + (dir * 0.625f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[6] = paths[0] + (dir * 0.75f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[7] = paths[0] + (dir * 0.875f) + new Vector3(Util.RandomMinMax(-moveRange, moveRange), Util.RandomMinMax(-moveRange, moveRange), 0);
                    paths[8] = targetCell.transform.position;

                    transform.DOPath(paths, moveTime, PathType.Linear).OnComplete(() =>
                    {
                        SetStep(1);
                    });

                    GameSoundManager.I.PlaySound("FX", "gem-butterfly");
                    SetStep(99);
                    break;
                case 1:
                    animator.Play("Butterfly-Action", 0, 0);

                    // Picks one of the numbered match sounds; a value of 2 formats as
                    // gem-match-02.
                    GameSoundManager.I.PlaySound("FX", string.Format("gem-match-{0:00}", Util.RandomMinMax(1, 3)));

                    SetStep(2);
                    break;
                case 2:
                    if (_stepTime >= 0.2f)
                    {
                        // Removes the target and its neighbour on each side along the chosen axis:
                        // offsets (0, −1), (0, 0), (0, 1) for VERTICAL, or (−1, 0), (0, 0), (1, 0)
                        // for HORIZONTAL.
                        for (int i = -1; i <= 1; i++)
                        {
                            Cell cell;

                            if (type == Type.VERTICAL)
                            {
                                cell = targetCell.GetNearCell(0, i);
                            }
                            else
                            {
                                cell = targetCell.GetNearCell(i, 0);
                            }

                            RemoveObject(cell, 0.5f);
                        }

                        if (GameStageManager.I.boss != null && _bossDamage > 0)
                        {
                            GameStageManager.I.boss.Damage(_bossDamage);
                        }

                        SetStep(3);
                    }
                    break;

                case 3:
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                        gameObject.SetActive(false);
                    break;
            }
        }

        public override void Init(Cell benchmark_cell, Cell partner_cell)
        {

            // Uses the two-argument base Init, which takes no matched block info.
            base.Init(benchmark_cell, partner_cell);

            score = 100 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.Butterfly);

            // Chooses VERTICAL when Util.GetPercent() is below 50, otherwise HORIZONTAL, and
            // rotates the cross sprite to match.
            if (Util.GetPercent() < 50)
            {
                type = Type.VERTICAL;
                cross.transform.rotation = Quaternion.identity;
            }
            else
            {
                type = Type.HORIZONTAL;
                cross.transform.rotation = Quaternion.Euler(0, 0, 90);
            }

            GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.Butterfly);

            animator.Play("Butterfly", 0, 0);
        }
    }
}
