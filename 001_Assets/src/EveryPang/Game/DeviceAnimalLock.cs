/*
 * A lock device whose counter is seeded from the device info's blockCount. When the counter hits
 * zero it plays the unlock clip and sound, and Unlock destroys it. IsStop reports true while any
 * count remains.
 */
using UnityEngine;
using SecureTypeForUnity;

namespace EveryPang.Game
{
    public class DeviceAnimalLock : DeviceBase
    {
        public TextMesh countText;

        [HideInInspector]
        public SecureInt remainCount = new SecureInt();

        public Animator animator { get; protected set; }

        protected override void Awake()
        {
            base.Awake();

            this.animator = this.GetComponent<Animator>();
        }

        public override void SetDevice(DeviceInfo device_info)
        {
            base.SetDevice(device_info);

            this.sprite.SetSprite((int)this.deviceInfo.blockType);

            this.SetRemainCount(this.deviceInfo.blockCount);
        }

        public void SetRemainCount(int count_)
        {
            if (count_ < 0) count_ = 0;

            this.remainCount = (SecureInt)count_;

            this.countText.text = this.remainCount.ToString();

            // This branch runs on every call that leaves the count at zero, so a further
            // AddRemainCount at zero replays the clip and the sound.
            if (this.remainCount <= 0)
            {
                this.animator.Play("Device_AnimalLock-Unlock", 0, 0.0f);

                Evdanix.GameSoundManager.I.PlaySound("FX", "animal-box-unlock");
            }
        }

        /// <summary>
        /// Destruction is kept out of SetRemainCount, so the device stays on the board until Unlock
        /// is invoked.
        /// </summary>
        void Unlock()
        {
            this.Destroy();
        }

        public void AddRemainCount(int add_)
        {
            this.SetRemainCount((int)this.remainCount + add_);
        }

        public override bool IsStop()
        {
            if (this.remainCount == 0)
                return false;

            return true;
        }
    }
}
