/*
 * Plays a character-piece pickup. After an intro animation, the piece flies along a spline from
 * its start to its end position with an accelerating cube ease, swelling and then shrinking. On
 * arrival it sets the piece-found flag, spawns a particle and deactivates. Init places the control
 * points on the side of the camera where the piece starts, resets the step and activates the
 * object. Update drives two steps timed by _stepTime, which SetStep resets, and a static counter
 * tracks active instances.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class CharacterPieceEffect : MonoBehaviour
    {
        public Animator animator { get; private set; }
        public Vector3 startPos { get; protected set; }
        public Vector3 endPos { get; protected set; }
        public Vector3 scale { get; protected set; }

        /// <summary>
        /// Outer spline control points near the start and end, set in Init.
        /// </summary>
        protected Vector3 _point1;
        protected Vector3 _point2;

        protected int _step;
        protected float _stepTime;

        public static int totalCount { get; private set; }

        //========================= Event Functions =========================//
        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            totalCount++;
        }

        private void OnDisable()
        {
            totalCount--;
        }

        private void Update()
        {
            _stepTime += Time.deltaTime;

            switch (_step)
            {
                case 0:
                    // Leaves step 0 only after at least 0.2 s and once the intro animation has
                    // reached 99% of its normalized time.
                    if (_stepTime >= 0.2f)
                    {
                        if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
                        {
                            Evdanix.GameSoundManager.I.PlaySound("FX", "mission-collect");
                            SetStep(1);
                        }
                    }
                    break;

                case 1:
                    // The flight lasts 1.3 s.
                    float percent = _stepTime / 1.3f;

                    if (percent < 1.0f)
                    {
                        // Cubing the progress makes the flight start slow and speed up: at 0.65 s
                        // the percent is 0.5 and the curve parameter is 0.125.
                        float pow_value = percent * percent * percent;

                        transform.position = Evdanix.Util.GetSplineCurve(_point1, startPos, endPos, _point2, pow_value);

                        // Scale grows to 1.2× over the first half of the eased progress, then
                        // falls to 0.5×; at parameter 0.125 it is 1.05× scale.
                        if (pow_value < 0.5f)
                        {
                            transform.localScale = Vector3.Lerp(scale, scale * 1.2f, pow_value / 0.5f);
                        }
                        else
                        {
                            transform.localScale = Vector3.Lerp(scale * 1.2f, scale * 0.5f, (pow_value - 0.5f) / 0.5f);
                        }
                    }
                    else
                    {
                        transform.position = endPos;
                        // Scale zero hides the piece before the object is deactivated.
                        transform.localScale = Vector3.zero;

                        GameManager.I.SetCharacterPieceFindFlag(1);

                        GameObject obj = Evdanix.GameObjectManager.I.CreateGameObject("Particle", "Particle_MissionEffect");
                        obj.transform.SetParent(GameManager.I.root);
                        obj.transform.position = transform.position;
                        obj.GetComponent<ParticleEffectObject>().Play();

                        gameObject.SetActive(false);

                        Evdanix.GameSoundManager.I.PlaySound("FX", "congratulation");
                    }
                    break;
            }
        }

        //========================= Init & Set Functions =========================//
        public void Init(Vector3 start_pos, Vector3 end_pos, Vector3 scale_)
        {
            float power1 = 2000.0f;
            float power2 = 2000.0f;

            startPos = start_pos;
            endPos = end_pos;

            if (start_pos.x < Camera.main.transform.position.x)
            {
                // Control points go 1000 to 2000 units up and up to 2000 units sideways: to the
                // left when the start is left of the camera, otherwise to the right.
                _point1 = startPos + new Vector3(Evdanix.Util.RandomMinMax(-power1, 0.0f), Evdanix.Util.RandomMinMax(power2 * 0.5f, power2), 0.0f);
                _point2 = endPos + new Vector3(Evdanix.Util.RandomMinMax(-power1, 0.0f), Evdanix.Util.RandomMinMax(power2 * 0.5f, power2), 0.0f);
            }
            else
            {
                _point1 = startPos + new Vector3(Evdanix.Util.RandomMinMax(0.0f, power1), Evdanix.Util.RandomMinMax(power2 * 0.5f, power2), 0.0f);
                _point2 = endPos + new Vector3(Evdanix.Util.RandomMinMax(0.0f, power1), Evdanix.Util.RandomMinMax(power2 * 0.5f, power2), 0.0f);
            }

            scale = scale_;

            // SetStep runs before activation, so Update starts at step 0 with a zero timer.
            SetStep(0);

            transform.position = startPos;
            transform.localScale = scale;

            gameObject.SetActive(true);

            animator.Play("CharacterPiece", 0, 0.0f);
            Evdanix.GameSoundManager.I.PlaySound("FX", "item-use");
        }

        private void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }
    }
}
