/*
 * Forwards both press and release to the Animator by setting the same PressRelease trigger.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class uOutgameAniButton : MonoBehaviour
{
    [SerializeField]
    private Animator ani_;

    #region Public Method
    public void OnPress()
    {
        ani_.SetTrigger("PressRelease");
    }
    public void OnRelease()
    {
        ani_.SetTrigger("PressRelease");
    }
    #endregion
}
