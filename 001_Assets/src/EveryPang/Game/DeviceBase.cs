/*
 * Base for board devices: Awake tags the object as a device, and SetDevice stores the result of
 * Clone instead of the caller's object, then activates the object.
 */
using UnityEngine;
using EveryPang.Game.Define;

namespace EveryPang.Game
{
    public class DeviceBase : ObjectBase
    {
        [HideInInspector]
        public DeviceInfo deviceInfo = new DeviceInfo();
        
        protected override void Awake()
        {
            base.Awake();

            this.objectType = ObjectType.DEVICE;
        }

        public virtual void SetDevice(DeviceInfo device_info)
        {
            this.deviceInfo = (DeviceInfo)device_info.Clone();

            this.gameObject.SetActive(true);
        }
    }
}
