/*
 * Turret dummies that fire obstacle-creating projectiles at board cells on a turn cycle. Enabled
 * turrets register in a static list, and AddCreateObstockCursors advances every turret's turn
 * counter. ProcessTurrets then readies turrets that are one turn short of their createTurn and
 * fires those that reached it at a randomly chosen cell. Fire switches to the FIRE state, whose
 * clip calls CreateObstockBlock to launch the effect, and Update_Fire returns the turret to WAIT
 * once the clip has finished. An attached hp object mirrors the turret's level.
 */
using UnityEngine;
using System.Collections.Generic;
using EveryPang.Game.Define;
using PlayableBlock;

namespace EveryPang.Game
{
    public class DummyTurret : DummyBase
    {
        public enum State
        {
            WAIT,
            READY,
            FIRE,
        }

        /// <summary>
        /// OnEnable and OnDisable maintain this list, so the static turn methods only touch enabled
        /// turrets.
        /// </summary>
        public static List<DummyTurret> turretList = new List<DummyTurret>();

        protected Cell _targetCell;
        protected ObstockBlockHpObject _hpObject;

        /// <summary>
        /// The step index and the time spent in it; SetStep resets both whenever the state changes.
        /// </summary>
        protected int _step;
        protected float _stepTime;

        public State state { get; protected set; }
        public Animator animator { get; protected set; }

        /// <summary>
        /// Turns counted since the last shot; AddCreateObstockCursors raises it, and it is reset to
        /// zero only when ProcessTurrets actually fires.
        /// </summary>
        public int currentCreateObstockBlockCursor { get; protected set; }

        protected override void OnEnable()
        {
            base.OnEnable();

            turretList.Add(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            turretList.Remove(this);
        }

        protected override void Update()
        {
            base.Update();

            this.Update_Fire();
        }

        /// <summary>
        /// Only the FIRE state has timed steps, and step 0 is the only step handled.
        /// </summary>
        protected void Update_Fire()
        {
            if (this.state != State.FIRE)
                return;

            this._stepTime += Time.deltaTime;

            switch(this._step)
            {
                case 0:
                    // The turret leaves FIRE only after at least 0.2 seconds in the state and once
                    // layer 0's clip reaches 99% or more, so the fire clip plays out before the
                    // idle clip restarts; until then IsStop reports false.
                    if (this._stepTime >= 0.2f)// wait
                    {
                        if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                        {
                            this.SetState(State.WAIT);
                        }
                    }
                break;
            }
        }

        public override void SetDummy(DummyInfo dummy_info)
        {
            base.SetDummy(dummy_info);

            // The hp object is created once from Resources, parented to the turret 40 units below
            // it, and reused when SetDummy runs again; Init then resets it with the sprite's
            // sorting layer and the current level.
            if(null == this._hpObject)
            {
                Object obj = Resources.Load("PELNENO/Object/ObstockBlockHpObject") as GameObject;
                GameObject objCloned = GameObject.Instantiate(obj) as GameObject;
                objCloned.transform.SetParent(this.transform);
                objCloned.transform.position = this.transform.position + new Vector3(0, -40, 0);

                this._hpObject = objCloned.GetComponent<ObstockBlockHpObject>();
            }

            this._hpObject.Init(this.sprite.spriteRenderer.sortingLayerName, this.level);

            // Setting WAIT restarts the idle clip and clears the step timer; the turn counter is
            // not reset here.
            this.SetState(State.WAIT);
        }

        public override bool SubLevel(int sub_)
        {
            if (base.SubLevel(sub_))
            {
                // The hp display follows every successful hit, and a surviving turret replays its
                // current state's clip from the start.
                this._hpObject.SetHp(this.level);

                if (this.level <= 0)
                {
                    GameManager.I.AddQuestBlock(this.dummyInfo.blockKind);
                }
                else
                {
                    this.UpdateAnimation();
                }

                return true;
            }

            return false;
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void CreateDestroyEffect()
        {
            GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_TurretEffect");
            obj.transform.SetParent(GameManager.I.root);
            obj.transform.position = this.transform.position;
            obj.GetComponent<ParticleEffectObject>().Play();

            Evdanix.GameSoundManager.I.PlaySound("FX", "game-rock_break");
        }

        public override bool IsStop()
        {
            if (this.state == State.FIRE)
                return false;

            return true;
        }

        #region Fire
        public void CreateObstockBlock()//애니메이션이벤트.
        {
            // The projectile and the muzzle effect both start 50 units above the turret, and the
            // projectile flies to the stored target cell, so Fire must have set _targetCell before
            // this runs.
            Vector3 createPosition = this.transform.position + new Vector3(0, 50, 0);

            //투석기
            GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Effect", "TurretThornEffect");
            obj.transform.SetParent(GameManager.I.root);
            obj.transform.position = createPosition;
            obj.GetComponent<TurretThornEffect>().Init(this.dummyInfo, this._targetCell, createPosition, this._targetCell.transform.position);

            //발사하는 이펙트
            GameObject obj_fire = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_TurretFireEffect");
            obj_fire.transform.SetParent(GameManager.I.root);
            obj_fire.transform.position = createPosition;
            obj_fire.gameObject.SetActive(true);

            Evdanix.GameSoundManager.I.PlaySound("FX", "turret-fire");
        }

        public void Ready()
        {
            this.SetState(State.READY);
        }

        public void Fire(Cell target_cell)
        {
            this._targetCell = target_cell;
            this.SetState(State.FIRE);
        }

        void SetState(State state_)
        {
            this.state = state_;

            this.UpdateAnimation();
            this.SetStep(0);
        }

        void UpdateAnimation()
        {
            // Awake is not overridden here, so the animator is looked up on first use, which can
            // be from SetDummy through SetState.
            if (null == this.animator)
                this.animator = this.GetComponent<Animator>();

            string obstockBlock = string.Empty;
            switch (this.dummyInfo.turretType)
            {
                case DummyInfo.TurretType.ROCKS:
                    obstockBlock = "Rocks";
                    break;
                case DummyInfo.TurretType.ICE:
                    obstockBlock = "Ice";
                    break;
            }

            string animationName = string.Empty;
            switch (this.state)
            {
                case State.WAIT: 
                    animationName = "Idle";
                    break;

                case State.READY:
                    animationName = "Ready";
                    break;

                case State.FIRE:
                    animationName = "Fire";
                    break;
            }

            // The clip name joins turret type and state, so ICE in READY plays
            // Dummy_Turret_Ice-Ready.
            this.animator.Play(string.Format("Dummy_Turret_{0}-{1}", obstockBlock, animationName), 0, 0.0f);
        }

        void SetStep(int step_)
        {
            this._step = step_;
            this._stepTime = 0.0f;
        }

        public static void AddCreateObstockCursors()
        {
            for (int i = 0; i < turretList.Count; i++)
            {
                DummyTurret turret = turretList[i];

                ++turret.currentCreateObstockBlockCursor;
            }
        }

        public static void ProcessTurrets()
        {
            //------------------------------------------------
            // fire target cell
            //------------------------------------------------
            List<Cell> target_cell_list = new List<Cell>();

            // Candidate cells come from the stage's turret area points when any are listed,
            // otherwise from every cell. Either way, a cell must be unlocked and hold a block that
            // IsMatchBlock accepts.
            if (GameStageManager.I.stageInfo.dummyTurretInfo.areaPointList.Count > 0)
            {
                for (int i = 0; i < GameStageManager.I.stageInfo.dummyTurretInfo.areaPointList.Count; i++)
                {
                    Point point = GameStageManager.I.stageInfo.dummyTurretInfo.areaPointList[i];
                    Cell cell = GameStageManager.I.cellArray[point.x, point.y];

                    if (null == cell)
                        continue;

                    if (cell.IsLock())
                        continue;

                    if (null == cell.linkBlock)
                        continue;

                    if (false == cell.linkBlock.blockInfo.IsMatchBlock())
                        continue;

                    target_cell_list.Add(cell);
                }
            }
            else
            {
                for (int i = 0; i < GameStageManager.I.cellList.list.Count; i++)
                {
                    Cell cell = GameStageManager.I.cellList.list[i];

                    if (null == cell)
                        continue;

                    if (cell.IsLock())
                        continue;

                    if (null == cell.linkBlock)
                        continue;

                    if (false == cell.linkBlock.blockInfo.IsMatchBlock())
                        continue;

                    target_cell_list.Add(cell);
                }
            }
            //------------------------------------------------

            //------------------------------------------------
            // if turn is over, fire
            //------------------------------------------------
            for (int i = 0; i < turretList.Count; i++)
            {
                DummyTurret turret = turretList[i];

                // With createTurn 3, a counter of 2 triggers Ready and a counter of 3 triggers
                // Fire. If no target exists the counter keeps its value, so the turret tries again
                // on the next call.
                if (turret.currentCreateObstockBlockCursor >= turret.dummyInfo.createTurn)
                {
                    if (target_cell_list.Count == 0)
                    {
                        Debug.Log("Error : target cell list is empty...");
                    }
                    else
                    {
                        int ran = Random.Range(0, target_cell_list.Count);
                        Cell cell_ = target_cell_list[ran];

                        turret.Fire(cell_);

                        turret.currentCreateObstockBlockCursor = 0;
                        // Removing the chosen cell keeps two turrets in the same call from
                        // targeting the same cell.
                        target_cell_list.Remove(cell_);
                    }
                }
                else if (turret.currentCreateObstockBlockCursor >= turret.dummyInfo.createTurn - 1)
                {
                    turret.Ready();
                }
            }
            //------------------------------------------------
        }
        #endregion
    }
}
