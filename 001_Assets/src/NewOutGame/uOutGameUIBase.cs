/*
 * MonoBehaviour base for NewOutGame screens, implementing IOutgmaeUI with overridable open and
 * close hooks and a privately set UIType.
 */
using UnityEngine;

namespace NewOutGame
{
    public class uOutGameUIBase : MonoBehaviour, IOutgmaeUI
    {
        public virtual void OpenUI()
        {
            
        }

        public virtual void CloseUI()
        {
            
        }

        public virtual OutGameUIType UIType { get; private set; }
    }
}
