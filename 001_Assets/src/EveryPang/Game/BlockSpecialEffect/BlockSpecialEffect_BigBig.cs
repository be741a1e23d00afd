/*
 * Plays a large hammer blast centred on the benchmark cell. Init scores the effect, mirrors it on
 * the right side of the board and starts its animation. On step 1, Update removes a diamond of
 * cells around the centre and pushes every other cell in the 15 by 15 square outward. The same
 * step damages the boss, shakes the camera and spawns the hammer effect and particle. Step 2 waits
 * for the animation to end and then deactivates the effect.
 */
using Evdanix;
using UnityEngine;
using DG.Tweening;

namespace EveryPang.Game
{
    public class BlockSpecialEffect_BigBig : BlockSpecialEffectBase
    {
        /// <summary>
        /// Peak push strength for PingPongBlock, which falls off linearly with distance from the
        /// centre.
        /// </summary>
        public const float pingPongValue = 80f;

        private void Update()
        {
            _stepTime += UnityEngine.Time.deltaTime;

            // There is no case for step 0, so nothing here runs until the step is set to 1
            // elsewhere; step 1 does all of its work in one frame.
            switch (_step)
            {
                case 1:
                    for (int coordX = -7; coordX <= 7; coordX++)
                    {
                        for (int coordY = -7; coordY <= 7; coordY++)
                        {
                            int overX = UnityEngine.Mathf.Abs(coordX);
                            int overY = UnityEngine.Mathf.Abs(coordY);

                            // Cells with both offsets within 2 and a summed offset of at most 3
                            // are removed: the 5 by 5 square minus its four corners, 21 cells in
                            // all.
                            if (overX <= 2 && overY <= 2 && overX + overY <= 3)
                            {
                                RemoveObject(coordX, coordY, 0.5f);
                            }
                            else
                            {
                                Vector2 dir = new Vector2(coordX, -coordY);
                                float dist = Vector2.Distance(Vector2.zero, dir);
                                // Push strength falls with distance from the centre, so offset (3,
                                // 0) gives 80 × (1 − 3/7) ≈ 45.7 and offset (7, 0) gives 0. The y
                                // offset is negated in the push direction.
                                PingPongBlock(coordX, coordY, dir.normalized, pingPongValue * (1 - (dist / 7)), 0.5f);
                            }
                        }
                    }

                    if (GameStageManager.I.boss != null && _bossDamage > 0)
                    {
                        GameStageManager.I.boss.Damage(_bossDamage);
                    }

                    // Starts a shake only when the camera is not already tweening, so effects that
                    // fire together do not stack shakes.
                    if (!DOTween.IsTweening(UnityEngine.Camera.main.transform))
                    {
                        UnityEngine.Camera.main.transform.DOShakePosition(0.5f, new UnityEngine.Vector3(20, 20, 0), 100, 180, false);
                    }

                    GameSoundManager.I.PlaySound("FX", "gem-explosion");

                    GameObject effect = GameObjectManager.I.CreateGameObject("Effect", "HammerEffect");
                    effect.transform.SetParent(GameManager.I.root);
                    effect.transform.position = transform.position;
                    effect.gameObject.SetActive(true);

                    GameObject particle = GameObjectManager.I.CreateGameObject("Particle", "Particle_Hammer");
                    particle.transform.SetParent(GameManager.I.root);
                    particle.transform.position = transform.position;
                    particle.gameObject.SetActive(true);

                    SetStep(2);
                    break;
                case 2:
                    // Hides the effect once the animation on layer 0 is 99% played.
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        public override void Init(Cell benchmark_cell, Cell partner_cell, BlockInfo match_block_info)
        {
            base.Init(benchmark_cell, partner_cell, match_block_info);

            score = 3000 + GameManager.I.character.GetSpecialBlockBonusScore(MyData.Data.eBlockKind.BigBig);

            // Mirrors the effect horizontally when the centre column is greater than 4.
            if (benchmarkCell.coord.x > 4)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            GameManager.I.AddQuestBlock(MyData.Data.eBlockKind.BigBig);

            animator.Play("BigBig", 0, 0);

            GameSoundManager.I.PlaySound("FX", "gem-hammer");
        }
    }
}
