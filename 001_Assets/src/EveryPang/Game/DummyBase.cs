/*
 * Base for dummy board objects: Awake tags the object as a dummy. SetDummy stores a clone of the
 * info, activates the object and applies the info's level through SetLevel, so subclass SetLevel
 * overrides run inside base.SetDummy.
 */
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class DummyBase : ObjectBase
    {
        [HideInInspector]
        public DummyInfo dummyInfo = new DummyInfo();

        protected override void Awake()
        {
            base.Awake();

            this.objectType = ObjectType.DUMMY;
        }

        public virtual void SetDummy(DummyInfo dummy_info)
        {
            this.dummyInfo = (DummyInfo)dummy_info.Clone();

            this.gameObject.SetActive(true);

            this.SetLevel(this.dummyInfo.level);
        }
    }
}
