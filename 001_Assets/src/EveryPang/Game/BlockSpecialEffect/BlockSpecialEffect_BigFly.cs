/*
 * Flies the effect along a jittered path from the benchmark cell to a target cell, then blasts the
 * area around the target. Step 0 picks the target through SetTargetCell, starts a 2-second linear
 * DOTween path and parks the machine on step 99, which has no case. The tween's completion
 * callback moves the machine to step 1. Step 1 removes a 13-cell diamond, pushes the rest of the
 * 13 by 13 square outward, damages the boss, shakes the camera, spawns the hammer visuals and
 * deactivates the effect in the same frame.
 */
using Evdanix;
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
    public class BlockSpecialEffect_BigFly : BlockSpecialEffectBase
    {
        /// <summary>
        /// Largest random offset, in world units, added on both x and y to each intermediate path
        /// point.
        /// </summary>
        public const float moveRange = 30;
        public const float moveTime = 2f;
        public const float pingPongValue = 80f;

        private void Update()
        {
            _stepTime += UnityEngine.Time.deltaTime;

            switch (_step)
            {
                case 0:
                    SetTargetCell();

                    Vector3 dir = targetCell.transform.position - benchmarkCell.transform.position;

                    // Nine points: the exact start, seven points at eighths of the straight line
                    // to the target (paths[4] is the halfway point), each shifted by a random
                    // offset within ±moveRange, and the exact target.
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

                    // Step 99 matches no case, so Update only accumulates _stepTime during the
                    // flight and does not rerun step 0 on the next frame; the OnComplete callback
                    // later switches to step 1.
                    SetStep(99);

                    GameSoundManager.I.PlaySound("FX", "gem-butterfly");
                    break;
                case 1:
                    for (int coordX = -6; coordX <= 6; coordX++)
                    {
                        for (int coordY = -6; coordY <= 6; coordY++)
                        {
                            int overX = UnityEngine.Mathf.Abs(coordX);
                            int overY = UnityEngine.Mathf.Abs(coordY);
                            Cell cell = targetCell.GetNearCell(coordX, coordY);

                            // The removal diamond here allows a summed offset of at most 2, which
                            // gives 13 cells.
                            if (overX <= 2 && overY <= 2 && overX + overY <= 2)
                            {
                                RemoveObject(cell, 0.5f);
                            }
                            else
                            {
                                // This assigns to the Vector3 dir declared in case 0, since switch
                                // sections share one scope, and the Vector2 widens with z = 0.
                                // Offset (6, 0) gives a push of 80 × (1 − 6/7) ≈ 11.4.
                                dir = new Vector2(coordX, -coordY);
                                float dist = Vector2.Distance(Vector2.zero, dir);
                                PingPongBlock(cell, dir.normalized, pingPongValue * (1 - (dist / 7)), 0.5f);
                            }
                        }
                    }

                    if (GameStageManager.I.boss != null && _bossDamage > 0)
                    {
                        GameStageManager.I.boss.Damage(_bossDamage);
                    }

                    if (!DOTween.IsTweening(UnityEngine.Camera.main.transform))
                    {
                        UnityEngine.Camera.main.transform.DOShakePosition(0.5f, new UnityEngine.Vector3(10, 10, 0), 100, 180, false);
                    }

                    GameSoundManager.I.PlaySound("FX", "gem-explosion");

                    GameObject effect = GameObjectManager.I.CreateGameObject("Effect", "HammerEffect");
                    effect.transform.SetParent(GameManager.I.root);
                    // When the tween completes, transform.position is the end of the path, which
                    // is the target cell's position.
                    effect.transform.position = transform.position;
                    effect.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                    effect.gameObject.SetActive(true);

                    GameObject particle = GameObjectManager.I.CreateGameObject("Particle", "Particle_Hammer");
                    particle.transform.SetParent(GameManager.I.root);
                    particle.transform.position = transform.position;
                    particle.gameObject.SetActive(true);

                    // This effect hides itself right after the blast instead of waiting for its
                    // animation.
                    gameObject.SetActive(false);

                    break;
            }
        }

        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            score = 1000 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.BigFly);

            GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.BigFly);

            animator.Play("BigFly", 0, 0);
        }
    }
}
