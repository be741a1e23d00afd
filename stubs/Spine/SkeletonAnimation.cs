// Stand-in for spine-unity 2.x components (global namespace): SkeletonAnimation, SkeletonDataAsset and the
// SkeletonGhostRenderer module. The animation state advances in Update on the engine stand-in's time.
using Spine;
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
    SkeletonData mData;

    internal SkeletonData Data
    {
        get { if (mData == null) mData = new SkeletonData(); return mData; }
    }
}

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public bool loop;

    Skeleton mSkeleton;
    Spine.AnimationState mState;
    string mAnimationName;

    public Skeleton skeleton
    {
        get { if (mSkeleton == null) Reset(); return mSkeleton; }
    }

    public Spine.AnimationState state
    {
        get { if (mState == null) Reset(); return mState; }
    }

    // Name of the animation on track 0; setting it starts that animation (looping if `loop`).
    public string AnimationName
    {
        get
        {
            TrackEntry entry = state.GetCurrent(0);
            return entry == null ? null : entry.Animation.Name;
        }
        set
        {
            if (mAnimationName == value) return;
            mAnimationName = value;
            if (!string.IsNullOrEmpty(value)) state.SetAnimation(0, value, loop);
        }
    }

    // Rebuilds the skeleton and a fresh animation state from skeletonDataAsset (a blank skeleton without one).
    public virtual void Reset()
    {
        SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.Data : new SkeletonData();
        mSkeleton = new Skeleton();
        mState = new Spine.AnimationState(data);
        if (!string.IsNullOrEmpty(mAnimationName)) mState.SetAnimation(0, mAnimationName, loop);
    }

    protected virtual void Update()
    {
        state.Update(Time.deltaTime);
    }
}

public class SkeletonGhostRenderer : MonoBehaviour
{
    public Color32 color;
    public float fadeSpeed;

    // Shows one ghost frame of the given mesh (nothing is drawn); it fades out at `speed` (alpha per second,
    // 0 = stays) and hides.
    public void Initialize(Mesh mesh, Material[] materials, Color32 color, bool additive, float speed, int sortingLayer, int sortingOrder)
    {
        this.color = color;
        fadeSpeed = speed;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (fadeSpeed <= 0f) return;
        float a = color.a - fadeSpeed * 255f * Time.deltaTime;
        color.a = (byte)Mathf.Clamp(a, 0f, 255f);
        if (color.a == 0) gameObject.SetActive(false);
    }
}
