/*
 * Shows one fewer separator than the resource count, so 4 resources show the first 3 separators
 * and hide the rest. It also sets the grid's cell width to the given spacing. Separators beyond
 * the array length cannot be shown.
 */
using UnityEngine;

public class uResourceCountSliderSeperator : MonoBehaviour 
{
    [SerializeField]
    private UIGrid spereratorGrid_;

    [SerializeField]
    private GameObject[] sepereratorObjList_;
 
    public void Init(int _resourceCount, float _seperatorWidth)
    {
        // A count of 0 or 1 gives no visible separators.
        int visibleSepeCount = _resourceCount - 1;

        for (int i = 0; i < sepereratorObjList_.Length; i ++)
        {
            if(i < visibleSepeCount)
            {
                sepereratorObjList_[i].gameObject.SetActive(true);
            }
            else
            {
                sepereratorObjList_[i].gameObject.SetActive(false);
            }
        }

        spereratorGrid_.cellWidth = _seperatorWidth;
    }
            
}
