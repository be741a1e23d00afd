using UnityEngine;
using EveryPang.ObnenixPlatform;

namespace EveryPang.OutGame
{
    public class SequencePlatformFriend : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.PLATFORMFRIEND;
            }
        }

        public override string Message { get { return "플랫폼 친구 정보"; } }

        public override void SetSequence()
        {
            base.SetSequence();

            // 친구가 없거나 불러오지 못해도 로그인은 계속 진행
            PlatformManager.Instance.LoadFriend((result) =>
            {
                Debug.Log("LoadFriend : " + result.isSuccess);
                IsEnd = true;
            });
        }
    }
}
