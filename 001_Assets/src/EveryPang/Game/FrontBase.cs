/*
 * Base for front layers over cells: Awake tags the object as a front. SetFront stores a clone of
 * the info, activates the object and applies the info's level through SetLevel.
 */
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class FrontBase : ObjectBase
    {
        [HideInInspector]
        public FrontInfo frontInfo = new FrontInfo();

        protected override void Awake()
        {
            base.Awake();

            this.objectType = ObjectType.FRONT;
        }

        public void SetFront(FrontInfo front_info)
        {
            this.frontInfo = (FrontInfo)front_info.Clone();

            this.gameObject.SetActive(true);

            this.SetLevel(this.frontInfo.level);
        }
    }
}
