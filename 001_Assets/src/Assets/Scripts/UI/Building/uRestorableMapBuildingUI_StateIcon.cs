/*
 * Shows one of three building status icons. SetState hides all three objects, then turns on the
 * one matching the state, so an unlisted value leaves none visible.
 */
using UnityEngine;

public class uRestoreStateIcon : MonoBehaviour
{
    public enum State
    {
        LACK_MATERIAL,
        LACK_GOLD_MEDAL,
        BUILD_COMPLETE
    }

    [SerializeField]
    private GameObject lackMaterial;
    [SerializeField]
    private GameObject lackGoldMedal;
    [SerializeField]
    private GameObject buildComplete;

    /// <summary>
    /// 건설 상태 표시 아이콘 상태 전환.
    /// </summary>
    /// <param name="state_"></param>
    public void SetState(State state_)
    {
        // Clearing all three first keeps the previous state's icon from staying on when the state
        // changes.
        lackMaterial.SetActive(false);
        lackGoldMedal.SetActive(false);
        buildComplete.SetActive(false);

        switch (state_)
        {
            case State.LACK_MATERIAL:
                lackMaterial.SetActive(true);
                break;
            case State.LACK_GOLD_MEDAL:
                lackGoldMedal.SetActive(true);
                break;
            case State.BUILD_COMPLETE:
                buildComplete.SetActive(true);
                break;
            default:
                {
                    break;
                }
        }
    }
}
