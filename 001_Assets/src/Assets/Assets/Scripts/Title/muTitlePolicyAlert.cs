/*
 * Toast that fades its label in over 0.5 s after ShowAlert and deactivates itself on the first
 * frame after Time.time passes the call time plus 0.8 s; for example, a call at 10.0 hides after
 * 10.8.
 */
using UnityEngine;

public class muTitlePolicyAlert : MonoBehaviour
{
    public UILabel alertLB;

    private float disableTime = 0;

    public void ShowAlert(string text)
    {
        gameObject.SetActive(true);

        alertLB.alpha = 0;
        alertLB.text = text;

        TweenAlpha.Begin(alertLB.gameObject, 0.5f, 1f, 0);

        disableTime = Time.time + 0.8f;
    }

    void Update()
    {
        if (disableTime > 0 && Time.time > disableTime)
        {
            gameObject.SetActive(false);
        }
    }
}
