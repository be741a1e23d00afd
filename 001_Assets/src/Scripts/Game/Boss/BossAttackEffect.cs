/*
 * Flies a sprite along a spline for one second, growing and spinning, then deals its attack value
 * to the boss and deactivates. Init sets the sprite, the damage and the four spline points, and
 * activates the object. A static counter tracks how many instances are active.
 */
using UnityEngine;
using MyData;
using Evdanix;

namespace EveryPang.Game
{
    /// <summary>
    /// 보스 공격 이펙트
    /// </summary>
    public class BossAttackEffect : MonoBehaviour
    {
        public MultipleSprite sprite;

        public int attack { get; private set; }
        private float _moveTime;
        private float _angle;

        /// <summary>
        /// Incremented in OnEnable and decremented in OnDisable, so it counts active instances.
        /// </summary>
        public static int totalCount { get; private set; }

        //========================= Event Functions =========================//
        void OnEnable()
        {
            totalCount++;
        }

        void OnDisable()
        {
            totalCount--;
        }

        void Start()
        {

        }

        void Update()
        {
            _moveTime += Time.deltaTime;

            // The flight lasts exactly one second: at 0.5 s the scale is 1.5 and the angle is ±270
            // degrees.
            float percent = _moveTime / 1.0f;

            if (percent < 1.0f)
            {
                transform.position = Util.GetSplineCurve(_movePoints[0], _movePoints[1], _movePoints[2], _movePoints[3], percent);
                transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(2.0f, 2.0f, 1.0f), percent);

                // Spins 540 degrees in total, with a negative z angle when the end point lies to
                // the right of the start point.
                if (_movePoints[1].x < _movePoints[2].x)
                {
                    _angle = -percent * 540.0f;
                }
                else
                {
                    _angle = percent * 540.0f;
                }

                transform.localRotation = Quaternion.Euler(0.0f, 0.0f, _angle);
            }
            else
            {
                // On arrival the position snaps to _movePoints[3], the point 2000 below end_pos,
                // not to end_pos itself.
                transform.position = _movePoints[3];
                transform.localScale = Vector3.one;

                GameStageManager.I.boss.Damage(attack, false);

                gameObject.SetActive(false);
            }
        }

        //========================= Init & Set Functions =========================//
        Vector3[] _movePoints = new Vector3[4];

        public void Init(int index_, Vector3 start_pos, Vector3 end_pos, int attack_)
        {
            sprite.SetSprite(index_);

            attack = attack_;

            transform.position = start_pos;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;

            // The outer control points lie far below. [0] is 50 to 500 left of and 2000 to 3000
            // below the start, and [3] is 2000 below the end.
            _movePoints[0] = start_pos + new Vector3(-Util.RandomMinMax(50, 500), -Util.RandomMinMax(2000, 3000), 0.0f);
            _movePoints[1] = start_pos;
            _movePoints[2] = end_pos;
            _movePoints[3] = end_pos + new Vector3(0.0f, -2000.0f, 0.0f);

            // Resetting the timer and angle lets the same instance be started again.
            _moveTime = 0.0f;
            _angle = 0.0f;

            gameObject.SetActive(true);
        }

        //========================= Private Functions =========================//
    }
}
