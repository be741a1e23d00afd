// Stand-in for NGUI 3.x layout (global namespace): UIScrollView, UIGrid, UITable, UIWrapContent.
// Positions only: children are placed, scrolled and recycled by moving transforms and the panel's clip offset.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;

    UIPanel mPanelCache;

    // NGUI keeps this protected; the project's scripts (InfiniteScrollViewControl, uRankingList) read it from
    // outside, so the copy of NGUI they were built with exposed it. It is the panel on the scroll view's object.
    public UIPanel mPanel
    {
        get { if (mPanelCache == null) mPanelCache = GetComponent<UIPanel>(); return mPanelCache; }
    }

    public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

    public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    // Moves the content by moving the panel and shifting its clip region back, so the visible area stays put.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = mPanel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        mPanel.clipOffset = co;
    }

    // Puts the start of the content (top, left) at the start of the visible area.
    public void ResetPosition()
    {
        Vector3 min, max;
        if (!NGUIMath.CalculateRelativeWidgetBounds(transform, transform, out min, out max)) return;
        Vector4 clip = mPanel.finalClipRegion;
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally) move.x = (clip.x - clip.z * 0.5f) - min.x;
        if (canMoveVertically) move.y = (clip.y + clip.w * 0.5f) - max.y;
        if (move != Vector3.zero) MoveRelative(move);
    }

    // Moves the content back inside the visible area; true when it had to move.
    public bool RestrictWithinBounds(bool instant)
    {
        return RestrictWithinBounds(instant, canMoveHorizontally, canMoveVertically);
    }

    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        Vector3 min, max;
        if (!NGUIMath.CalculateRelativeWidgetBounds(transform, transform, out min, out max)) return false;
        Vector4 clip = mPanel.finalClipRegion;
        Vector3 move = Vector3.zero;
        if (horizontal) move.x = Constrain(min.x, max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, false);
        if (vertical) move.y = Constrain(min.y, max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, true);
        if (move.sqrMagnitude < 0.0001f) return false;
        MoveRelative(move);
        return true;
    }

    // Content smaller than the view stays at the view's start (top or left); larger content must cover the view.
    static float Constrain(float cMin, float cMax, float vMin, float vMax, bool fromTop)
    {
        if (cMax - cMin <= vMax - vMin) return fromTop ? vMax - cMax : vMin - cMin;
        if (cMin > vMin) return vMin - cMin;
        if (cMax < vMax) return vMax - cMax;
        return 0f;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    // Setting it asks for a reposition on the next update.
    public bool repositionNow { set { if (value) enabled = true; } }

    public static int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name);
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    // Lays the active children out in one line from the left, a cell apart.
    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; ++i)
            list[i].localPosition = new Vector3(i * cellWidth, 0f, list[i].localPosition.z);
    }
}

public class UITable : MonoBehaviour
{
    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    // Lays the active children out in one row from the left, each as wide as its widgets, their tops in line.
    public virtual void Reposition()
    {
        float x = 0f;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            Vector3 min, max;
            NGUIMath.CalculateRelativeWidgetBounds(t, t, out min, out max);
            t.localPosition = new Vector3(x - min.x, -max.y, t.localPosition.z);
            x += max.x - min.x;
        }
    }
}

// Recycles a fixed set of children along a scroll view: a child that leaves the visible area by more than half
// the set's length is moved to the other end, and UpdateItem is told its new place.
public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public int minIndex;
    public int maxIndex;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal;
    protected bool mFirstTime = true;
    protected List<Transform> mChildren = new List<Transform>();

    protected virtual void Start()
    {
        SortAlphabetically();
        WrapContent();
        if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        mFirstTime = false;
    }

    protected virtual void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    public virtual void SortAlphabetically()
    {
        if (!CacheScrollView()) return;
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i) mChildren.Add(mTrans.GetChild(i));
        mChildren.Sort(UIGrid.SortByName);
        ResetChildPositions();
    }

    protected bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(transform);
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        if (mScroll == null) return false;
        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        return true;
    }

    protected virtual void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    public virtual void WrapContent()
    {
        if (mPanel == null || mTrans == null) return;
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector4 clip = mPanel.finalClipRegion;
        Vector3 center = mTrans.InverseTransformPoint(mPanel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
        bool allWithinRange = true;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
            if (distance < -extents || distance > extents)
            {
                float shift = distance < -extents ? extents * 2f : -extents * 2f;
                if (mHorizontal) pos.x += shift;
                else pos.y += shift;
                int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    t.localPosition = pos;
                    UpdateItem(t, i);
                }
                else allWithinRange = false;
            }
            else if (mFirstTime) UpdateItem(t, i);
        }
        if (mScroll != null) mScroll.restrictWithinPanel = !allWithinRange;
    }

    protected virtual void UpdateItem(Transform item, int index)
    {
    }
}
