using UnityEngine;
using MyData.Data;

namespace EveryPang.OutGame
{
/// <summary>
/// Lock overlay on a map piece. It is hidden once the next chapter is open, and otherwise plays the
/// unlock sequence on demand.
/// </summary>
public class MapChapterLock : MonoBehaviour
{
    [SerializeField] 
    private float lockSizeUpEffectDuration_ = 0.5f; // 처음 생겨서 커지는 연출 시간


    private float unlocSizeDownEffectDuration_ = 0.5f; // 챕터 개봉과 동시에 사라지는 연출 시간

    [SerializeField] 
    private float unlocSizeUpEffectDuration_ = 0.5f; // 챕터 개봉과 동시에 돋보이게 커지는 연출 시간
     
    [SerializeField]
    private float destUnLockImgScale_ = 1.25f; // 개봉연출에 의해 최종적으로 커질 unLock 이미지의 배율
     
    [SerializeField]
    private float delayBeforeBounce_ = 0.25f; // 튕기는 연출 전에 대기하는 시간
 
    [SerializeField]
    private float delaybeforeUnlock_ = 0.25f; //개봉되기 전 텀

    [SerializeField]
    private float delayAfterUnlock_ = 0.25f; // 개봉된 후 텀

    [SerializeField]
    private float rootFadeOutDuration_ = 0.5f; // 전체연출 종료 후 사라지는 연출 시간.

    private float whiteBlinderFadeInOutDuration_ = 0.25f;
     
    [SerializeField]
    private GameObject bgObj_;  //자물쇠 배경
 
    [SerializeField]
    private UISprite lockImg_;  //자물쇠
 
    [SerializeField]
    private GameObject effectImg_;  //개봉연출 원 
 
    [SerializeField]
    private UISprite whiteBlinder_; //흰색 blinder
 
    [SerializeField]
    private AnimationCurve sizeupEffectCurve_; //채널이 커지면서 사라지는 연출에 사용할 곡선, 끝값이 100퍼센트가 되게 해야함.

    [SerializeField]
    private AnimationCurve unlockSizeUpEffectCurve_; //채널이 커지며 개봉되는 연출에 사용할 곡선, 끝값이 100퍼센트가 되게 해야함.

    private AnimationCurve unlockSizeDownEffectCurve_; // 챕터 개봉과 동시에 사라지는 연출에 사용할 곡선

    private AnimationCurve whiteBlinderEffectCurve_; // 개봉시 흰색 빛이 서서히 나타났다가 사라지는 연출에 사용할 곡선
     

    [SerializeField]
    private GameObject lightEffect_; // 광선.


    [SerializeField]
    private UIPanel root_;
     

    private GameObject bossObj_;

    public void Init()
    {
        MapPiece mapPiece = GetComponentInParent<MapPiece>();
        if (mapPiece == null)
        {
            gameObject.SetActive(false);
            return;
        }

        int thisChapter = mapPiece.GetChapterID() + 1; // 이 맵의 챕터보다 하나많은 챕터 보스의 입장가능 여부를 결정하므로 하나많은 챕터 기준으로 잠금계산을 해야함.
        int lastOpenedChapter = DataManager.Getmst_stage_stage_index(UserInfoManager.Instance.UserInfo.stageInfo_.CharStandingStageID_)[0].chapter_index; // 캐릭터가 있는 스테이지의 챕터넘버

        // Example: a piece of chapter 3 shows the lock for chapter 4. The lock hides once the
        // character stands on a stage in chapter 4 or later.
        if (thisChapter <= lastOpenedChapter)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            InitActive(thisChapter);
        }

    }
    /// <summary>
    /// Resets to the locked look. An effect scale of 0.5 matches the starting point of the first
    /// unlock phase.
    /// </summary>
    public void InitActive(int _chapter)
    {
        transform.name = string.Format("MapChapterLock:{0}",_chapter);
        bgObj_.SetActive(true);
        effectImg_.transform.localScale = Vector3.one * 0.5f;
        effectImg_.gameObject.SetActive(false);
        lockImg_.gameObject.transform.localScale = Vector3.one;
        lockImg_.spriteName = "icon_lock1";
    }

    public System.Collections.IEnumerator Co_StartChapterOpenEffect()
    { 
        Debug.Log("StartChapterOpenEffect() start");
        SoundManager.Instance.PlayFx("chapter-open", false); // 사운드 출력

        // Activated before StartCoroutine, because Unity cannot start a coroutine on an inactive
        // GameObject.
        this.gameObject.SetActive(true);
        yield return StartCoroutine(Co_StartUnlockEffect());
    }


    #region 프라이빗 함수 모음
    private System.Collections.IEnumerator Co_StartUnlockEffect()
    {
        bgObj_.SetActive(false);
        effectImg_.gameObject.SetActive(true);
        lockImg_.gameObject.SetActive(true);
        lightEffect_.gameObject.SetActive(false);
        root_.alpha = 1f;
         
        // Phases are timed with Time.time, so they follow Time.timeScale. On the last frame rate
        // can pass 1; Vector3.Lerp and Mathf.Lerp clamp t.
        float startTime = Time.time;
        Vector3 originSize = Vector3.one;
        // The lock grows from 1x to 2x, then from 2x to 2x * destUnLockImgScale_ (2.5x with the
        // default 1.25).
        Vector3 destSize = originSize * 2f;
        #region 겉껍데기 커지면서 원이 작아지는 연출
        while (true)
        {
            float passedTime = Time.time - startTime;
            float rate = passedTime / lockSizeUpEffectDuration_;
             
            lockImg_.transform.localScale = Vector3.Lerp(originSize, destSize, sizeupEffectCurve_.Evaluate(rate));  
            effectImg_.transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one, sizeupEffectCurve_.Evaluate(rate));

            if (rate >= 1f)
                break;

            yield return null;
        }
        #endregion

        yield return new WaitForSeconds(delayBeforeBounce_);

        #region 겉껍데기 돋보이게 커지는 연출
        effectImg_.gameObject.SetActive(false);
        lockImg_.spriteName = "icon_lock2";
        lightEffect_.gameObject.SetActive(true);
        startTime = Time.time;

        while (true)
        {
            float passedTime = Time.time - startTime;
            float rate = passedTime / unlocSizeUpEffectDuration_;
             
            lockImg_.transform.localScale = Vector3.Lerp(destSize, destSize * destUnLockImgScale_, unlockSizeUpEffectCurve_.Evaluate(rate));

            if (rate >= 1f)
                break;

            yield return null;
        }
        #endregion

        // The two waits run back to back, which is 0.5s with the defaults.
        yield return new WaitForSeconds(delaybeforeUnlock_);

        yield return new WaitForSeconds(delayAfterUnlock_);

        startTime = Time.time;

        while (true)
        {
            float passedTime = Time.time - startTime;
            float rate = passedTime / rootFadeOutDuration_;

            // Mathf.Lerp clamps, so alpha ends at exactly 0 even when rate overshoots.
            root_.alpha = Mathf.Lerp(1f, 0f, rate);

            if (rate >= 1f)
                break;

            yield return null;
        }


    }
	#endregion 
}
} // namespace EveryPang.OutGame
