using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives a UIWrap_Infinite so a fixed pool of row objects can show totalDataCount_ entries, each
/// row holding childPerElement_ cells.
/// </summary>
public class InfiniteScrollViewControl : MonoBehaviour
{
    // -----  업데이트 시에 위젯 처리.
    public delegate void EventUpdateScrollView(Transform _initScrollViewElement, int _index);
    EventUpdateScrollView onUpdateScrollView_;

    [Header("ScrollView 의 위치를 옮기려는 경우, 스크롤뷰의 부모 오브젝트를 만들어서 부모오브젝트의 위치를 옮겨야됨.")]
    [SerializeField]
    UIScrollView scrollView_;    
    [SerializeField]
    UIWrap_Infinite uiwrap_;

    int totalDataCount_;

    public Action onInit_;
	
    [SerializeField]
    int childPerElement_ = 1; // grid 로 표현할 경우, 몇 개의 칸으로 표현할 것인가
    public int GetChildOfElementCount(){ return childPerElement_; }

    List<GameObject> list_WrapElement = new List<GameObject>(); // uiwrap_ 에 등록된 childTransform 의 리스트화

    public UIScrollView ScrollView_ { get { return this.scrollView_; } } 

    private void Awake()
    {
        // Paired with the removal in OnDestroy so the wrap keeps no handler of a destroyed
        // control.
        this.uiwrap_.onUpdateItem_ += this.OnUpdateItem;
    }
    private void OnDestroy()
    {
        this.uiwrap_.onUpdateItem_ -= this.OnUpdateItem;
    }
    /// <summary>
    /// Order matters: the panel is positioned and the pool rows are collected before uiwrap_ is
    /// given the data count.
    /// </summary>
    public void Init(EventUpdateScrollView _eventUpdateScrollView, int _totalDataCount)
    {
        onUpdateScrollView_ = _eventUpdateScrollView;
        totalDataCount_ = _totalDataCount;

        Init();

        uiwrap_.Init(totalDataCount_, childPerElement_);
        // 상단 위치 조정.
        this.scrollView_.transform.localPosition = new Vector2(this.scrollView_.transform.localPosition.x, 0.0f);
        this.scrollView_.mPanel.clipOffset = new Vector2(this.scrollView_.mPanel.clipOffset.x, 0.0f);
    }

    public void SetClassItemUpdateDel(UIWrap_Infinite.EventpdateClassItem _eventUpdateClassItem)
    {
        uiwrap_.onUpdateClassItem_ = _eventUpdateClassItem;
    }

    void Init()
    {
        if (scrollView_.movement == UIScrollView.Movement.Vertical)
        {
            SetUIWrapPositonY();
        }

        InitWrapElementList();
    }

    /// <summary>
    /// Runs the caller's callback first, then hides rows outside the wrap's index range, then hides
    /// cells past the data count.
    /// </summary>
    void OnUpdateItem(Transform _updateScrollViewElement, int _realIndex)
    {// uiwrap_이 업데이트 될 경우, 호출

        if (onUpdateScrollView_ != null)
        {
            onUpdateScrollView_(_updateScrollViewElement, _realIndex);
        }

        // ★ uiwrap_은 0, 31, 32 로 인덱싱 차이가 나기 때문에 totalData 갯수 이상에도 위젯이 활성화되는 것을 방지하기 위해 강제 적용.
        UpdateWrapElementListWithTotalDataList(); // minIndex 에 따른 위젯 표시를 통합.


        UpdateChildOfElement(_updateScrollViewElement, _realIndex);
    }

    // 그리드만든 결과 update( OnUpdateItem 에서 호출). - 초기화 처리는 다르기 때문에 여기서 쓰면 안됨.
    void UpdateChildOfElement(Transform _updateScrollViewElement, int _elementIndex)
    {
        // With one cell per row there is nothing to hide per cell, and with no data the cells are
        // left as they are.
        if(childPerElement_ <= 1 || totalDataCount_ <= 0)
        {
            return;
        }

        // element 에 자식을 조건에 맞게 활성화, 비활성화
        for (int i = 0; i < childPerElement_; ++i)
        {
            // Each row must have at least childPerElement_ children, or GetChild throws.
            Transform childOfElement = _updateScrollViewElement.GetChild(i);
            // Row 3 with 4 cells per row covers data 12 to 15. With 14 items, cells 14 and 15 are
            // hidden.
            int childRealIndex = (_elementIndex * childPerElement_) + i;

            if (totalDataCount_ <= childRealIndex)
            {
                Debug.LogFormat("★★ HIDE - index:{0}", _elementIndex);
                childOfElement.gameObject.SetActive(false);
                continue;
            }
            else
            {
                childOfElement.gameObject.SetActive(true);
                continue;
            }
        }

    }


    // 그리드만든 위젯을 초기화 처리하기 위한 함수.
    public void InitWrapElementListWithTotalDataList()
    {
        // Rows needed, rounded up: 10 items at 4 per row gives 3. Pool rows past that are hidden.
        int elementMaximumCount = (int)Mathf.Ceil(totalDataCount_ / (float)childPerElement_);
        for (int i = 0; i < list_WrapElement.Count; ++i)
        {
            if (i < elementMaximumCount)
            {
                list_WrapElement[i].SetActive(true);
                for (int j = 0; j < childPerElement_; ++j)
                {
                    Transform childOfElement = list_WrapElement[i].transform.GetChild(j);
                    int childRealIndex = (i * childPerElement_) + j;

                    if (totalDataCount_ <= childRealIndex)
                    {
                        childOfElement.gameObject.SetActive(false);
                        continue;
                    }
                    else
                    {
                        childOfElement.gameObject.SetActive(true);
                        continue;
                    }
                }
            }
            else
            {
                list_WrapElement[i].SetActive(false);
                continue;
            }
        }

    }

    //// old-style: 적용 시에는 UIscrollview 의 clipping hard 활성화가 되지 않음. 모든 위젯이 보이고 있음.
    void UpdateWrapElementListWithTotalDataList()
    {// minIndex 에 따른 위젯 표시를 통합.

        int elementMaximumCount = (int)Mathf.Ceil(totalDataCount_ / (float)childPerElement_);// 올림. 나누고 나머지 무슨 값이든 1이 올라올 것.
        for (int i = 0; i < list_WrapElement.Count; ++i)
        {
            int wrapElementIndex = 0;

            if (scrollView_.movement == UIScrollView.Movement.Vertical)
            {
                // Vertical rows sit at negative y, so y = -200 with itemSize 100 gives index -2.
                // Non-vertical lists leave every row at index 0.
                wrapElementIndex = Mathf.RoundToInt(list_WrapElement[i].transform.localPosition.y / uiwrap_.itemSize);
            }

            int min = uiwrap_.minIndex;
            int max = uiwrap_.maxIndex;
            // Rows outside [minIndex, maxIndex] are hidden, which keeps rows past the data count
            // from showing.
            if (min <= wrapElementIndex && wrapElementIndex <= max)
            {
                list_WrapElement[i].SetActive(true);
            }
            else
            {
                list_WrapElement[i].SetActive(false);
            }
        }
    }


    public List<object> ConvertToObjList<T>(List<T> _originList)
    {// 일반 리스트를 object 으로 변환해주는 함수.
        List<object> ret = new List<object>();
        // ConvertAll returns a new list that replaces the one created just above.
        ret = _originList.ConvertAll<object>(x => (object)x);
        return ret;
    }


    /// <summary>
    /// Moves the panel so the first row's center sits at the top of the view, with the clip offset
    /// cancelling the move. A view height of 600 and itemSize 100 give y = 250 and clipOffset.y =
    /// -250.
    /// </summary>
    void SetUIWrapPositonY()
    {

        UIPanel panel = scrollView_.GetComponent<UIPanel>();

        float pivotPosition = 0f; // 기준 축의 차이. -  왼쪽 or 가운데.
        float viewSize = panel.GetViewSize().y / 2;

        pivotPosition = viewSize - uiwrap_.itemSize / 2;

        Vector3 pos = panel.transform.localPosition;
        pos.y = pivotPosition;
        panel.transform.localPosition = pos;
        Vector2 offset = panel.clipOffset;
        offset.y = -pivotPosition;
        panel.clipOffset = offset;
        scrollView_.ResetPosition();
    }

    void OnDisable()
    {
    }

    void SetUIWrapPositionX()
    {
    }


    void InitWrapElementList()
    {// uiwrap_ 에 등록된 ChildTransform 들을 리스트에 등록함.

        // Cleared so that repeated Init calls do not add the same rows twice.
        list_WrapElement.Clear();
        for (int i = 0; i < this.uiwrap_.transform.childCount; ++i)
        {
            GameObject gameObject = this.uiwrap_.transform.GetChild(i).gameObject;
            list_WrapElement.Add(gameObject);
        }
    }

    public void WrapContent()
    {// element 재배치 및 초기화   
        uiwrap_.WrapContent();
    }
    public void RefreshData(int count) // element 개수에 맞게 스크롤뷰 범위 갱신 (OnUpdateItem() 다시호출)
    {
        totalDataCount_ = count;

        int elementMaximumCount = (int)Mathf.Ceil(totalDataCount_ / (float)childPerElement_);// 올림. 나누고 나머지 무슨 값이든 1이 올라올 것.
        // Vertical indices run downward from 0. 25 items at 4 per row need 7 rows, so minIndex is
        // -6.
        uiwrap_.minIndex = -(elementMaximumCount - 1);
        uiwrap_.ResetData();
    }

    public void MoveScroll_TeleportWithRelativeAmount(float _moveAmount)
    {// 상대값.
        scrollView_.MoveRelative(new Vector3(0f, _moveAmount, 0f));
    }

    public void MoveScroll_TeleportWithAbsoluteIndex(int _goalIndex, float _addMovePosY = 0f)
    {// absoluteIndex 은 List 에 매니징 되어있는 총 데이터.
        // An index outside the data is ignored, so with no data every index is ignored.
        if(_goalIndex < 0 || _goalIndex > this.totalDataCount_ - 1)
        {
            return;
        }

        // Target y for the index, e.g. 5 * 100 = 500, turned into a move relative to the current
        // position.
        float goalPosY = _goalIndex * uiwrap_.itemSize;
        float moveAmount = goalPosY - this.scrollView_.transform.localPosition.y;
        // A negative extra offset is dropped for index 0.
        if(_goalIndex == 0 && _addMovePosY < 0f)
        {
            _addMovePosY = 0.0f;
        }

        this.scrollView_.MoveRelative(new Vector3(0f, moveAmount + _addMovePosY, 0.0f));

        this.uiwrap_.SetChildPositionWithIndex(_goalIndex, totalDataCount_);
    }

    /// <summary>
    /// The same distance the teleport would move, computed without moving.
    /// </summary>
    public float GetGoalPosY(int _goalIndex)
    {
        float goalPosY = _goalIndex * uiwrap_.itemSize;
        float ret = goalPosY - this.scrollView_.transform.localPosition.y;
        return ret;
    }
}
