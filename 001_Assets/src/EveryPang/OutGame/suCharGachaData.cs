/*
 * Carries optional callbacks into the gacha screen, which muCharGacha fires after a draw's effect
 * ends: a plain completion, the won characters, or the raw reply of a priced or coupon draw.
 */
namespace EveryPang.OutGame
{
    using System;

    public class suCharGachaData : OutGameUIOptionBase
    {
        public suCharGachaData(Action compleatdel = null, Action<char_info[]> compleatchardel = null, Action<cs_char_random_c> compleatdatadel = null, Action<cs_char_ticket_c> compleatfreedatadel = null)
        {
            this.BuyCompleat = compleatdel;
            this.BuyCharCompleat = compleatchardel;
            this.BuyDataCompleat = compleatdatadel;
            this.BuyFreeDataCompleat = compleatfreedatadel;
        }

        public Action BuyCompleat { get; private set; }

        public Action<char_info[]> BuyCharCompleat { get; private set; }

        public Action<cs_char_random_c> BuyDataCompleat { get; private set; }

        public Action<cs_char_ticket_c> BuyFreeDataCompleat { get; private set; }
    }
}
