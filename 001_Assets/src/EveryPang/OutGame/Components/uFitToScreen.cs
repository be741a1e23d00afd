/*
 * Requires a UIWidget and, in Awake, sets its anchors to update every frame. DoAnchor is then
 * called once from Start and again each frame.
 */
using UnityEngine;


[RequireComponent(typeof(UIWidget))]
public class uFitToScreen : MonoBehaviour {

    private UIWidget widget_;

    [SerializeField] private int localPos_ = 0;


    private void Awake() {
        widget_ = GetComponent<UIWidget>();
        widget_.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
    }

    private void Start() {
        Init();
        DoAnchor();
    }

    void Init() {
    }

    void DoAnchor() {
    }

    void Update() {
        DoAnchor();
    }
}
