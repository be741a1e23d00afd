/*
 * Keeps a coroutine suspended until OnNext is called, and carries the packet to resend after an
 * error; WWWResponse's retry popup calls OnNext when it closes.
 */
using UnityEngine;

namespace EveryPang.OutGame
{
    public class CorutineWait : CustomYieldInstruction
    {

        public CorutineWait(IPacket packet)
        {
            Packet = packet;
        }

        //에러 발생시 다시시도할 Packet
        public IPacket Packet { get; private set; }

        bool _isKeep = true;
        public override bool keepWaiting
        {
            get
            {
                return _isKeep;
            }
        }

        public void OnNext()
        {
            _isKeep = false;
        }
    }
}
