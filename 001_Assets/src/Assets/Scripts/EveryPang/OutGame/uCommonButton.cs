using UnityEngine;

// 수정하지 말 것, 건드리게 된다면 반드시 알려주세요. 반영 상황 파악 힘듬.
[RequireComponent(typeof(UIEventTrigger), typeof(UIButtonScale), typeof(UIPlaySound))]
[ExecuteInEditMode]
public class uCommonButton : MonoBehaviour
{
    /// <summary>
    /// This class has no methods. It only holds tweenTarget_ and makes Unity add the three required
    /// components.
    /// </summary>
    [SerializeField]
    private Transform tweenTarget_;
}
