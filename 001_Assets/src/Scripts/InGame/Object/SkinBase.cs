/*
 * Base for skins placed over board cells: it tags itself as a skin object on Awake, and SetSkin
 * stores a clone of the given settings, activates the object and applies the stored level.
 */
using UnityEngine;

namespace EveryPang.Game
{
    public class SkinBase : ObjectBase
    {
        [HideInInspector]
        public SkinInfo skinInfo = new SkinInfo();

        //--------------------------------------------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();
            objectType = Define.ObjectType.SKIN;
        }

        //--------------------------------------------------------------------------------------------------
        public void SetSkin(SkinInfo skin_info)
        {
            skinInfo = (SkinInfo)skin_info.Clone();
            gameObject.SetActive(true);
            SetLevel(skinInfo.level);
        }
    }
}
