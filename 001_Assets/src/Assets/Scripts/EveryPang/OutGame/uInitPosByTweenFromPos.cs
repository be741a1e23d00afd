/*
 * Puts the object at its TweenPosition's from value in Awake and again on every disable, ready for
 * the next play.
 */
using UnityEngine;

public class uInitPosByTweenFromPos : MonoBehaviour
{
    private TweenPosition tweenPos_;

    void Awake()
    {
        tweenPos_ = this.GetComponent<TweenPosition>();
        this.transform.localPosition = this.tweenPos_.from;
    }

    void OnDisable()
    {
        this.transform.localPosition = this.tweenPos_.from;
    }
}
