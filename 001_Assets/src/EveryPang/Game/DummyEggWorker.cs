/*
 * A dummy that plays an idle wait clip at random intervals while its cell is uncovered, and spawns
 * a crack particle and sound on each hit. When its level reaches zero it may send a flying effect
 * to the RescueEggWorker mission icon, and it counts toward quest blocks.
 */
using UnityEngine;
using PlayableBlock;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class DummyEggWorker : DummyBase
    {
        public Animator animator { get; protected set; }

        protected float _waitAniTime;
        protected float _currentWaitAniTime;

        protected override void Awake()
        {
            base.Awake();

            this.animator = this.GetComponent<Animator>();
        }

        protected override void Update()
        {
            // While a front or skin covers the cell the timer stops and base.Update is skipped
            // too, so the next wait clip waits until the cell is uncovered.
            if (null != this.linkCell && null != this.linkCell.linkFront)
                return;

            if (null != this.linkCell && null != this.linkCell.linkSkin)
                return;

            this._currentWaitAniTime += Time.deltaTime;

            if (this._currentWaitAniTime >= this._waitAniTime)
            {
                this.animator.Play("Dummy_EggWorker-WaitAni", 0, 0.0f);
                this.InitWaitAniTime();
            }

            base.Update();
        }

        public override void SetDummy(DummyInfo dummy_info)
        {
            base.SetDummy(dummy_info);

            this.InitWaitAniTime();
        }

        public override bool SubLevel(int sub_)
        {
            if (base.SubLevel(sub_))
            {
                if (this.level <= 0)
                {
                    if (GameManager.I.missionBoard.missionBoardInfo.stageKind == MyData.Data.eStageKind.RescueEggWorker &&
                        GameManager.I.missionBoard.missionBoardInfo.remainCount > 0)
                    {
                        GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "MaterialMissionEffect");
                        obj.transform.SetParent(GameManager.I.root);
                        obj.transform.position = this.transform.position;

                        // The effect scale is fixed at 1.2 instead of being taken from the sprite.
                        obj.GetComponent<MaterialMissionEffect>().Init(GameManager.I.missionBoard.missionBoardInfo.stageKind, 0, this.transform.position, GameManager.I.missionBoard.missionIcon.iconSprite.transform.position, new Vector3(1.2f, 1.2f, 1.0f));
                    }

                    GameManager.I.AddQuestBlock(this.dummyInfo.blockKind);
                }

                // This particle and sound play on every successful hit, not only the final one.
                GameObject obj2 = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_EggWorkerEffect");
                obj2.transform.SetParent(GameManager.I.root);
                obj2.transform.position = this.transform.position;
                obj2.GetComponent<ParticleEffectObject>().Play();

                Evdanix.GameSoundManager.I.PlaySound("FX", "penguin-crack");

                return true;
            }

            return false;
        }

        public override void SetShakeEffect(bool shake_effect)
        {
            base.SetShakeEffect(shake_effect);

            // The animator is turned off for the whole shake and turned back on when the shake
            // ends.
            this.animator.enabled = !shake_effect;
        }

        protected virtual void InitWaitAniTime()
        {
            // The wait becomes a tenth of a random integer drawn from the given range, so 37 gives
            // 3.7 seconds; the elapsed timer restarts at zero.
            this._waitAniTime = Evdanix.Util.RandomMinMax(10, 100) * 0.1f;
            this._currentWaitAniTime = 0.0f;
        }
    }
}
