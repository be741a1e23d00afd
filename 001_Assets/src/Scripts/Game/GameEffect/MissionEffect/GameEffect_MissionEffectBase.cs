/*
 * Shared flight for mission icons. Init stores the endpoints, picks random outer control points,
 * sets the scale and activates the object. In step 0, Update moves along a spline with eased
 * timing, grows and then shrinks the icon, and offsets the shadow in step with the scale. On
 * arrival it calls the overridable MoveEnd hook once and switches to step 1. Step 1 deactivates
 * the object when no particles remain. totalCount goes up in OnEnable and down in OnDisable.
 */
using DG.Tweening;
using Evdanix;
using UnityEngine;

namespace EveryPang.Game
{
    /// <summary>미션 이펙트 기본</summary>
    public class MissionEffectBase : MonoBehaviour
    {
        public MultipleSprite iconSprite; // 아이콘
        public SpriteRenderer shadow; // 그림자
        public ParticleSystem particleEffect; // 파티클
        /// <summary>
        /// Multiplier on the base scale reached at 70% of the flight.
        /// </summary>
        public float maxScaleRatio; // 스케일 비율
        public float moveTime; // 이동 시간

        public static int totalCount { get; private set; }
        public Vector3 startPos { get; protected set; }
        public Vector3 endPos { get; protected set; }
        public Vector3 scale { get; protected set; }

        /// <summary>
        /// Outer control points placed beyond startPos and endPos; the flight curve passes between
        /// the two endpoints.
        /// </summary>
        protected Vector3 _point1;
        protected Vector3 _point2;

        protected int _step;
        protected float _stepTime;

        /// <summary>OnEnable</summary>
        protected virtual void OnEnable()
        {
            totalCount++;
        }

        /// <summary>OnDisable</summary>
        protected virtual void OnDisable()
        {
            totalCount--;
        }

        /// <summary>업데이트</summary>
        protected virtual void Update()
        {
            _stepTime += Time.deltaTime;
            switch (_step)
            {
                case 0:
                    {
                        float progress = _stepTime / moveTime;

                        if (progress < 1.0f)
                        {
                            // Progress is first run through a fixed curve whose inner points are
                            // zero and one. The x of that result is the parameter for the position
                            // curve over _point1, startPos, endPos and _point2, which gives eased
                            // timing.
                            Vector3 point = Util.GetSplineCurve(new Vector3(1, -4, 0), Vector3.zero, Vector3.one, new Vector3(5.0f, 0.0f, 0.0f), progress);
                            transform.position = Util.GetSplineCurve(_point1, startPos, endPos, _point2, point.x);
                            // Scale grows from the base to base times maxScaleRatio over 0 to 0.7,
                            // holds from 0.7 to 0.9, and shrinks to half the base from 0.9 to 1.
                            // With a ratio of 2, progress 0.35 gives 1.5 times the base.
                            if (progress < 0.7f)
                            {
                                transform.localScale = Vector3.Lerp(scale, scale * maxScaleRatio, progress / 0.7f);
                            }
                            else if (progress > 0.9f)
                            {
                                transform.localScale = Vector3.Lerp(scale * maxScaleRatio, scale * 0.5f, (progress - 0.9f) / 0.1f);
                            }
                            // The shadow offset grows with the current scale relative to the base:
                            // (20, -20) at the base scale and (35, -35) at double. The base
                            // scale's x and y must not be zero.
                            shadow.transform.localPosition = new Vector3(5 + (transform.localScale.x / scale.x * 15), -5 - (transform.localScale.y / scale.y * 15), 1);
                        }
                        else
                        {
                            transform.position = endPos;
                            // Zero scale hides the icon while any particles finish playing.
                            transform.localScale = Vector3.zero;
                            shadow.transform.localPosition = new Vector3(0, -5, 1);

                            // SetStep(1) follows right after, so MoveEnd runs exactly once per
                            // flight.
                            MoveEnd();

                            SetStep(1);
                        }
                    }
                    break;
                case 1:
                    {
                        // With no particle system assigned, the object deactivates on the first
                        // step-1 frame.
                        if (particleEffect == null || particleEffect.particleCount == 0)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>이동이 끝났다</summary>
        protected virtual void MoveEnd()
        {
            if (false == DOTween.IsTweening(GameManager.I.missionBoard.missionIcon.iconSprite.transform))
            {
                GameManager.I.missionBoard.missionIcon.iconSprite.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.0f), 0.5f, 6, 0.5f).SetEase(Ease.OutCubic);
            }

            GameSoundManager.I.PlaySound("FX", "mission-countup");
        }

        /// <summary>초기화</summary>
        protected virtual void Init(Vector3 start_pos, Vector3 end_pos, Vector3 scale_)
        {
            float offsetX = 2000;
            float offsetY = 2000;

            startPos = start_pos;
            endPos = end_pos;
            
            // When the start lies left of the camera, offsetX flips sign, which flips the side of
            // the x offsets. When the start is above the end, offsetY flips, which flips the
            // direction of the vertical offsets.
            if (startPos.x < Camera.main.transform.position.x)
            {
                offsetX *= -1;
            }
            if (startPos.y > endPos.y)
            {
                offsetY *= -1;
            }

            _point1 = startPos + new Vector3(Util.RandomMinMax(-offsetX, -0.0f), Util.RandomMinMax(offsetY * 0.5f, offsetY), 0);
            _point2 = endPos + new Vector3(Util.RandomMinMax(-offsetX, -0.0f), Util.RandomMinMax(offsetY * 0.5f, offsetY), 0);

            scale = scale_;

            // The step is reset before activation, so the first Update starts step 0 from time
            // zero.
            SetStep(0);

            transform.position = startPos;
            transform.localScale = scale;
            shadow.transform.localPosition = new Vector3(0, -5, 1);

            gameObject.SetActive(true);
            
            GameSoundManager.I.PlaySound("FX", "mission-collect");
        }

        /// <summary>스탭을 설정한다</summary>
        protected void SetStep(int step_)
        {
            _step = step_;
            _stepTime = 0.0f;
        }
    }
}
