/*
 * Extends NGUI's UIWrapContent with a data-index range taken from the item count, plus a list of
 * IListItem components kept in the same order as the sorted children. Init sets minIndex and
 * maxIndex, then re-sorts and repositions the children. Only on its first run does Init wrap the
 * content, hook the panel's clip movement and fire onInit_. UpdateItem turns each child's y
 * position into a data index and hides children outside the range. onUpdateItem_ is called without
 * a null check, so it must be set before any child reaches UpdateItem.
 */
using System;
using System.Collections.Generic;
using EveryPang.OutGame;
using UnityEngine;


/// <summary>
/// Wrap content that recycles a fixed set of child elements to display a list of any length.
/// Each visible child is reported through onUpdateItem_ / onUpdateClassItem_ with the data index it currently shows.
/// </summary>

public class UIWrap_Infinite : UIWrapContent
{
    public delegate void EventUpdateItem(Transform _updateScrollViewElement, int _realIndex);
    public EventUpdateItem onUpdateItem_;
    public Action onInit_;

    public delegate void EventpdateClassItem(IListItem _updateScrollViewElement, int _realIndex);

    public List<IListItem> mClassChildren { get; protected set; }

    public EventpdateClassItem onUpdateClassItem_ { get; set; }

    protected override void UpdateItem(Transform item, int index)
    {
        // Rows go downward at y = -i * itemSize. With itemSize 100, a child at y -300 gives an
        // offset of -3, which is reported as data index 3. The y axis is used even for horizontal
        // layouts.
        int indexOffset = Mathf.RoundToInt(item.localPosition.y / itemSize);

        //Ignore child outside the boundary

        if (indexOffset < minIndex || indexOffset > maxIndex)
        {
            // Children whose offset is outside minIndex..maxIndex are deactivated and skip both
            // callbacks.
            item.gameObject.SetActive(false);
            mScroll.restrictWithinPanel = true;

            return;
        }

        onUpdateItem_(item, -indexOffset);
        // mClassChildren is indexed by the child's slot, while both callbacks receive the data
        // index.
        if (onUpdateClassItem_ != null)
            onUpdateClassItem_(mClassChildren[index], -indexOffset);

        base.UpdateItem(item, index);
    }
    /// <summary>
    /// Returns null past the end of the list, or when the child lacks an IListItem component.
    /// </summary>
    public IListItem GetChildren(int index)
    {
        if (mClassChildren.Count <= index)
            return null;

        return mClassChildren[index];
    }
    /// <summary>
    /// Only creates the list. The first Init performs the initial wrap and hooks clip movement.
    /// </summary>
    protected override void Start()
    {
        if(mClassChildren == null)
        {
            mClassChildren = new List<IListItem>();
        }
    }

    public void Init(int _totalDataCount, int _childPerElement)
    {
        if (mFirstTime)
        {
            Start();
        }

        // Rows are counted by rounding up, so 25 items at 3 per element give 9 rows, making
        // minIndex -8 and maxIndex 0.
        int totalContentCount = (int)Mathf.Ceil(_totalDataCount / (float)_childPerElement);
        minIndex = -(totalContentCount - 1);
        maxIndex = 0;
        SortAlphabetically();

        //WrapContent past here.

        if (!mFirstTime)
        {
            // Calls after the first one stop here, having only updated the range and re-sorted.
            return;
        }

        WrapContent();

        if (mScroll != null)
        {
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
        }

        mFirstTime = false;

        if (onInit_ != null)
            onInit_();
    }

    /// <summary>
    /// Rebuilds both lists in the same order, so mClassChildren[i] is the component on
    /// mChildren[i].
    /// </summary>
    public override void SortAlphabetically()
    {
        if (!CacheScrollView()) return;

        mChildren.Clear();
        mClassChildren.Clear();

        for (int i = 0; i < mTrans.childCount; i++)
        {
            mChildren.Add(mTrans.GetChild(i));
        }

        mChildren.Sort(UIGrid.SortByName);

        for(int i = 0; i < mChildren.Count; i++)
        {
            mClassChildren.Add(mChildren[i].GetComponent<IListItem>());
        }

        ResetChildPositions();
    }

    protected override void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; ++i)
        {
            var item = mChildren[i];
            if (mHorizontal)
                item.localPosition = new Vector3(i * itemSize, 0f, 0f);
            else
                item.localPosition = new Vector3(0f, -i * itemSize, 0f);

            // Each child is reported through UpdateItem as soon as it is placed.
            UpdateItem(item, i);
        }
    }

    /// <summary>
    /// Re-runs the update callbacks on every child without moving them, refreshing the content
    /// shown.
    /// </summary>
    public void ResetData()
    {
        for (int i = 0; i < mChildren.Count; ++i)
        {
            var item = mChildren[i];
            
            UpdateItem(item, i);
        }
    }

    /// <summary>
    /// Places the children so data index _index takes the first slot. Each row sits at its data
    /// position, shifted up by half the view height minus half an item.
    /// </summary>
    public void SetChildPositionWithIndex(int _index, int _totalDataCount)
    {
        int min = 0;
        int max = _totalDataCount - 1;

        float minVal = float.MaxValue;
        float maxVal = float.MinValue;

        float initOffset = 0f;
        float halfWidth = 0f;

        if(mHorizontal)
        {

        }
        else
        {
            halfWidth = this.mPanel.GetViewSize().y / 2f;
            initOffset = halfWidth - (itemSize / 2f);
        }

        int j = 0;
        int adder = 0;
        for (; j < mChildren.Count; ++j)
        {
            Vector3 pos = mChildren[j].transform.localPosition;

            int realIndex = _index + j;

            // When _index + j goes past the last data index, the remaining children fill rows
            // before _index. With 10 items, index 8 and 5 children, the real indices are 8, 9, 7,
            // 6, 5.
            if(realIndex > max)
            {
                adder++;
                realIndex = _index - adder;
            }

            pos.y = (-realIndex * itemSize) + initOffset;

            mChildren[j].transform.localPosition = pos;

            if(min <= realIndex && realIndex <= max)
            {
                if(mScroll.movement == UIScrollView.Movement.Vertical)
                {
                    maxVal = Mathf.Max(maxVal, mChildren[j].transform.localPosition.y);
                    minVal = Mathf.Min(minVal, mChildren[j].transform.localPosition.y);
                }
            }
        }

        float totalScrollSize = 0f;

        // Adds up at most three item sizes from _index to the end, so index 8 of 10 gives two. If
        // that total is shorter than the view, the list counts as fitting and gets shifted.
        for(int i = 0; (i < 3 && _index + i <= max); i++)
        {
            totalScrollSize += itemSize;
        }

        bool isFitToPanel = false;
        if (totalScrollSize < mPanel.GetViewSize().y)
            isFitToPanel = true;

        float posFixForFitlistYpos = 0f;
        if (isFitToPanel == true)
        {
            float halfSlotSize = itemSize / 2f;

            if (mScroll.movement == UIScrollView.Movement.Vertical)
            {
                // The shift moves the lowest in-range child (minVal) to half a slot away from a
                // line found from the negated panel y minus half the view height.
                float overTop = -this.mPanel.transform.localPosition.y;
                float top = overTop - mPanel.GetViewSize().y / 2;
                float listTYpos = top + halfSlotSize;

                posFixForFitlistYpos = listTYpos - minVal;
            }
        }

        for(int i = 0; i < mChildren.Count; ++i)
        {
            if(posFixForFitlistYpos != 0)
            {
                Vector3 tPos = mChildren[i].localPosition;
                tPos.y += posFixForFitlistYpos;
                mChildren[i].localPosition = tPos;
            }

            UpdateItem(mChildren[i], i);
        }
            

        WrapContent();
    }

    /// <summary>
    /// Moves every child vertically by the same amount, refreshes each one, then wraps so children
    /// that leave the panel are recycled.
    /// </summary>
    public void MoveChildPositionWithAmount(float _moveAmount)
    {
        for(int j = 0; j < mChildren.Count; ++j)
        {
            mChildren[j].localPosition += new Vector3(0, _moveAmount, 0);
            UpdateItem(mChildren[j], j);
        }
        WrapContent();
    }
}
