using UnityEngine;

namespace EveryPang.OutGame
{
    // FX 기본 : 재생하면 이펙트 오브젝트를 켠다
    public class ufxBase : MonoBehaviour
    {
        public virtual void PlayFx()
        {
            gameObject.SetActive(true);
        }
    }
}
