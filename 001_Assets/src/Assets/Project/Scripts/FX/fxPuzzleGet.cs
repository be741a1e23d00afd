/*
 * Plays the effect for obtaining a character puzzle piece and flies the piece into its slot.
 * InitData sets the sprites and looks up the target position, then starts one of two coroutine
 * chains. The full chain runs ShowPuzzle, ChangePuzzle, ApprochPosition and ApprochPuzzle, while
 * the Skip chain runs only ApprochRestorePosition and ApprochPuzzle. Every tween is tagged with
 * SetId(this), so DOTween.Kill(this) in OnEnable, OnDisable and SkipFx cancels the tweens together
 * with the stored coroutine. ApprochPuzzle ends both chains by calling CompleteDel and setting
 * isFxEnd.
 */
using System.Collections;
using Evdanix;
using UnityEngine;
using DG.Tweening;

namespace EveryPang.OutGame
{
    public class fxPuzzleGet : ufxBase
    {
        public GameObject rootpos;

        public UISprite commonPuzzle;

        public UITexture circle;
        public uPuzzleItem puzzle;
        public uPuzzleItem[] fxPuzzles;

        public UIPanel clipingPanel;
        public UISprite inputBlock;

        public ParticleSystem pull;
        public ParticleSystem rain;
        public ParticleSystem confetti;
        public GameObject puzzleInfFx;
        public GameObject rootUI;
        public GameObject puzzleHoleFx;

        public GameObject skipButton;
        /// <summary>
        /// startPos, _point1 and _point2 are filled in by ApprochPuzzle, and endPos comes from the
        /// position table in InitData; together they are the four points handed to the spline.
        /// </summary>
        Vector3 startPos;
        Vector3 endPos;
        Vector3 _point1;
        Vector3 _point2;

        // FX가 마무리 되면 호출될 콜백
        System.Action CompleteDel;
        ParticleSystemRenderer rainRender;
        ParticleSystemRenderer confettiRender;

        /// <summary>
        /// Holds the running chain so that SkipFx, OnEnable and OnDisable can stop it; callers can
        /// yield on it through WaitForCompletion.
        /// </summary>
        Coroutine corutine = null;
        public Coroutine WaitForCompletion { get { return corutine; } }

        public float Duration = 2f;

        [Header("Fx Show Puzzle")]
        public float showpuzzleduration = 2.5f;
        /// <summary>
        /// InitData sets this to false, and it becomes true only after ApprochPuzzle has invoked
        /// the callback.
        /// </summary>
        public bool isFxEnd { get; private set; }

        /// <summary>
        /// Gives both particle renderers sorting order 101 once; a lookup is skipped when the
        /// renderer is already assigned.
        /// </summary>
        private void Awake()
        {
            if (rainRender == null)
            {
                rainRender = rain.GetComponent<ParticleSystemRenderer>();
            }

            if (confettiRender == null)
            {
                confettiRender = confetti.GetComponent<ParticleSystemRenderer>();
            }

            if (rainRender != null)
            {
                rainRender.sortingOrder = 101;
            }

            if (confettiRender != null)
            {
                confettiRender.sortingOrder = 101;
            }
        }

        /// <summary>
        /// InitData treats only Skip specially; Normal and Max both take the full chain with sound.
        /// </summary>
        public enum PuzzleFXType
        {
            Normal,
            Skip,
            Max
        }

        /// <summary>
        /// 1:1 퍼즐채우는 이펙트
        /// </summary>
        /// <param name="index">0부터 시작하는 index</param>
        public void InitData(char_piece prevpiece, int index, PuzzleFXType fxtype = PuzzleFXType.Normal , System.Action completedel = null)
        {
            // Hides effects left over from a previous run and resets the piece 470 units below the
            // origin before any chain starts.
            puzzleHoleFx.SetActive(false);
            puzzleInfFx.SetActive(false);

            rootpos.transform.localPosition = Vector3.down * 470f;
            commonPuzzle.transform.localPosition = Vector3.zero;
            puzzle.transform.localPosition = Vector3.zero;
            CompleteDel = completedel;
            // A piece_kind of 2 selects the second common sprite; every other value selects the
            // first.
            if (MyData.Data.DataManager.Getmst_character(prevpiece.char_midx).piece_kind == 2 )
            {
                commonPuzzle.spriteName = "icon_100_puzzle2";
            }
            else
            {
                commonPuzzle.spriteName = "icon_100_puzzle1";
            }

            puzzle.puzzleIcon.atlas = ResourceManager.Instance.LoadPuzzleAtlas(prevpiece.char_midx);
            // The zero-based index is shifted by one for SetIcon, so index 0 is passed as 1.
            puzzle.SetIcon(prevpiece.char_midx, index + 1);

            skipButton.SetActive(true);

            // The burst copies get the same atlas and icon as the main piece, so the staggered
            // bursts in ApprochPuzzle show that piece.
            if (fxPuzzles != null)
            {
                for (int i = 0; i < fxPuzzles.Length; i++)
                {
                    fxPuzzles[i].puzzleIcon.atlas = ResourceManager.Instance.LoadPuzzleAtlas(prevpiece.char_midx);
                    fxPuzzles[i].SetIcon(prevpiece.char_midx, index + 1);
                }
            }

            PuzzleData data = Singleton<PuzzlePositionDatas>.Instance.GetPositionDataFromTable(prevpiece.char_midx);
            if (data != null)
            {
                // This is the final resting place of rootpos, taken from the table entry at the
                // same zero-based index.
                endPos = data.PuzzlePositionList[index].ToVector3();
            }
            else
            {
                Debug.Log("Puzzle Data Not Find");
            }

            if (fxtype == PuzzleFXType.Skip)
            {
                PlayRestoreFX();
            }
            else
            {
                SoundManager.Instance.PlayFx("special-puzzle", false);
                PlayFx();
            }

            // The coroutine only sets isFxEnd after several yields, so this reset always happens
            // before completion.
            isFxEnd = false;
        }

        #region Coroutine Control
        /// <summary>
        /// Stops any chain and tweens when the object is enabled or disabled, so a half-finished
        /// sequence never resumes.
        /// </summary>
        void OnEnable()
        {
            if (corutine != null)
            {
                StopCoroutine(corutine);
                corutine = null;
            }
            DG.Tweening.DOTween.Kill(this);
        }

        void OnDisable()
        {
            if (corutine != null)
            {
                StopCoroutine(corutine);
                corutine = null;
            }
            DG.Tweening.DOTween.Kill(this);
        }

        public override void PlayFx()
        {
            base.PlayFx();
            corutine = StartCoroutine(StartFx());
        }

        public void PlayRestoreFX()
        {
            base.PlayFx();
            corutine = StartCoroutine(RestoreStartPuzzleFx());
        }

        /// <summary>
        /// Cancels the current chain, its tweens and all FX sounds, then restarts on the restore
        /// path. That path places rootpos at the top itself rather than continuing from the stopped
        /// tween.
        /// </summary>
        public void SkipFx()
        {
            if (corutine != null)
            {
                StopCoroutine(corutine);
            }
            DG.Tweening.DOTween.Kill(this);
            SoundManager.Instance.StopFXAll();
            PlayRestoreFX();
        }
        #endregion

        #region Coroutine

        /// <summary>
        /// The skip button is shown only during the reveal and swap phases and is hidden before the
        /// piece flies away.
        /// </summary>
        IEnumerator StartFx()
        {
            RestFx();

            skipButton.SetActive(true);
            yield return ShowPuzzle();
            yield return ChangePuzzle();

            skipButton.SetActive(false);
            yield return ApprochPosition();
            yield return ApprochPuzzle();
        }

        IEnumerator RestoreStartPuzzleFx()
        {
            RestFx();

            skipButton.SetActive(false);
            yield return ApprochRestorePosition();
            yield return ApprochPuzzle();
        }

        /// <summary>
        /// Puts every visual back into its starting state: soft clipping on, burst copies at scale
        /// 1 and alpha 0, rootUI hidden, common sprite opaque, circle hidden and the input block
        /// dimmed.
        /// </summary>
        void RestFx()
        {
            clipingPanel.clipping = UIDrawCall.Clipping.SoftClip;
            if(fxPuzzles != null)
            {
                for (int i = 0; i < fxPuzzles.Length; i++)
                {
                    fxPuzzles[i].transform.localScale = Vector3.one;
                    fxPuzzles[i].puzzleIcon.alpha = 0f;
                }
            }

            rootUI.SetActive(false);
            commonPuzzle.alpha = 1f;

            if (commonPuzzle.panel != null)
            {
                commonPuzzle.panel.RebuildAllDrawCalls();
            }

            circle.alpha = 1f;
            circle.gameObject.SetActive(false);
            // Restores the circle's native size after ChangePuzzle has grown its width to 5000.
            circle.MakePixelPerfect();
            puzzle.gameObject.SetActive(false);
            inputBlock.color = new Color(0, 0, 0, 0.5f);
            puzzleHoleFx.SetActive(false);
        }
        #endregion

        #region Fxs

        /// <summary>
        /// Moves rootpos from y -470 to 270 while the common sprite scales from 0 to 1, both with
        /// InOutExpo. At the default 2.5 s it waits only 1.25 s before turning off clipping, so
        /// both tweens are still running when ChangePuzzle starts.
        /// </summary>
        IEnumerator ShowPuzzle()
        {
            rain.Play();
            confetti.Play();

            puzzleHoleFx.SetActive(true);
            rootpos.transform.localPosition = Vector3.down * 470f;

            rootpos.transform.DOLocalMoveY(270f, showpuzzleduration).SetEase(Ease.InOutExpo).SetId(this);
            commonPuzzle.transform.localScale = Vector3.zero;
            commonPuzzle.transform.DOScale(1f, showpuzzleduration).SetEase(Ease.InOutExpo).SetId(this);

            yield return new WaitForSeconds(showpuzzleduration*0.5f);
            clipingPanel.clipping = UIDrawCall.Clipping.None;
        }

        /// <summary>
        /// After a 0.5 s delay, the circle grows to width 1500 from 0 to 0.8 s and to 5000 from 0.7
        /// to 1.0 s. The common sprite fades out from 0.3 to 1.3 s, and the circle fades to 0.1
        /// from 1.2 to 2.2 s, when the final piece appears.
        /// </summary>
        IEnumerator ChangePuzzle()
        {
            circle.gameObject.SetActive(true);
            commonPuzzle.transform.rotation = Quaternion.identity;
            inputBlock.color = new Color(1, 1, 1, 0.5f);
            commonPuzzle.panel.RebuildAllDrawCalls();

            pull.gameObject.SetActive(true);
            pull.Play();

            // Copies width into height on every update so the circle stays square while it grows.
            Tween circlefirst = DOTween.To(() => circle.width, (x) => circle.width = x, 1500, 0.8f).OnUpdate(()=> { circle.height = circle.width; });
            Tween circlesecond = DOTween.To(() => circle.width, (x) => circle.width = x, 5000, 0.3f).SetEase(Ease.InOutExpo).OnUpdate(() => { circle.height = circle.width; });
            Tween circlealpha = DOTween.To(() => circle.alpha, (x) => circle.alpha = x, 0.1f, 1f).OnStart(()=> {
                puzzle.gameObject.SetActive(true);
            });
            Tween puzzlealpha = DOTween.To(() => commonPuzzle.alpha, (x) => commonPuzzle.alpha = x, 0f, 1f);

            Sequence seq = DOTween.Sequence();
            seq.Append(circlefirst);
            seq.Insert(0.7f,circlesecond); 
            seq.Insert(1.2f,circlealpha); 
            seq.Insert(0.3f,puzzlealpha); 
            seq.SetDelay(0.5f);
            seq.SetId(this);

            // Waits for the whole sequence, delay included, about 2.7 s.
            yield return seq.WaitForCompletion();

            pull.gameObject.SetActive(false);
            pull.Stop();
            circle.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sends rootpos up to Screen.height in 0.5 s. rootUI, which starts at (-240, -615) with
        /// scale 0, then scales in after 0.2 s and slides to the origin after 0.5 s.
        /// </summary>
        IEnumerator ApprochPosition()
        {
            inputBlock.color = new Color(0, 0, 0, 0.5f);
            rootUI.SetActive(true);
            rootUI.transform.localPosition = new Vector3(-240f, -615f, 0f);
            rootUI.transform.localScale = Vector3.zero;

            float uitweenduration = 0.5f;

            yield return rootpos.transform.DOLocalMoveY(Screen.height, uitweenduration).SetEase(Ease.InOutExpo).SetId(this).WaitForCompletion();
            puzzleHoleFx.SetActive(false);
            yield return new WaitForEndOfFrame();
            rootUI.transform.DOScale(1f, uitweenduration).SetDelay(0.2f).SetId(this);
            yield return rootUI.transform.DOLocalMove(Vector3.zero, uitweenduration).SetEase(Ease.OutExpo).SetDelay(0.5f).SetId(this).WaitForCompletion();
        }

        /// <summary>
        /// The outer spline points sit 3000 units to the left or right, depending on whether
        /// startPos.x is below the root's x.
        /// </summary>
        IEnumerator ApprochPuzzle()
        {
            startPos = rootpos.transform.localPosition;

            int xPosIndex = startPos.x < transform.root.position.x ? -3000 : 3000;
            _point1 = new Vector3(xPosIndex, -1280, 0);
            _point2 = new Vector3(xPosIndex, 1280, 0);

            float spinedelta = 0f;
            float duration = 0.5f;

            // spinedelta runs from 0 to 0.5 over 0.5 s, so spinedelta / duration gives a parameter
            // from 0 to 1 for GetSplineCurve on each update.
            yield return DOTween.To(() => spinedelta, (x) => spinedelta = x, duration, duration).OnUpdate(() =>
            {
                rootpos.transform.localPosition =  Evdanix.Util.GetSplineCurve(_point1,startPos,endPos,_point2,spinedelta / duration);
            }).SetId(this).WaitForCompletion();

            puzzleInfFx.SetActive(true);
            SoundManager.Instance.PlayFx("item-use", false);
            // Needs at least three burst copies. Each one scales to 2.1 and fades out over 0.5 s,
            // staggered by 0.1 s, and the last fade hides puzzleInfFx.
            fxPuzzles[0].puzzleIcon.alpha = 1f;
            fxPuzzles[0].transform.DOScale(2.1f, 0.5f).SetId(this);
            DOTween.To(() => fxPuzzles[0].puzzleIcon.alpha, (x) => fxPuzzles[0].puzzleIcon.alpha = x, 0f, 0.5f).SetId(this);

            fxPuzzles[1].puzzleIcon.alpha = 1f;
            fxPuzzles[1].transform.DOScale(2.1f, 0.5f).SetDelay(0.1f).SetId(this);
            DOTween.To(() => fxPuzzles[1].puzzleIcon.alpha, (x) => fxPuzzles[1].puzzleIcon.alpha = x, 0f, 0.5f).SetDelay(0.1f).SetId(this);

            fxPuzzles[2].puzzleIcon.alpha = 1f;
            fxPuzzles[2].transform.DOScale(2.1f, 0.5f).SetDelay(0.2f).SetId(this);
            DOTween.To(() => fxPuzzles[2].puzzleIcon.alpha, (x) => fxPuzzles[2].puzzleIcon.alpha = x, 0f, 0.5f).SetDelay(0.2f).SetId(this)
                .OnComplete(() => {
                    puzzleInfFx.SetActive(false);
                });

            // Pins rootpos to endPos regardless of where the last spline update left it.
            rootpos.transform.localPosition = endPos;
            rain.Stop();
            confetti.Stop();

            // The one-second wait outlasts the staggered bursts, which end at 0.7 s, before the
            // callback runs.
            yield return new WaitForSeconds(1f);

            if (CompleteDel != null)
            {
                CompleteDel();
            }

            isFxEnd = true;
        }

        /// <summary>
        /// Starts at the spot where ApprochPosition ends, with the final piece already visible.
        /// rootUI is shown only after three end-of-frame waits.
        /// </summary>
        IEnumerator ApprochRestorePosition()
        {
            commonPuzzle.alpha = 0f;
            rootUI.transform.localPosition = Vector3.zero;
            rootpos.transform.localPosition = Vector3.up * Screen.height;

            puzzle.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            rootUI.SetActive(true);
        }
        #endregion

        /// <summary>
        /// Runs PlayFx without InitData, so it uses whatever sprites and endPos are currently set.
        /// </summary>
        [ContextMenu("Editor Play")]
        void EditorPlay()
        {
            PlayFx();
        }
    }
}
