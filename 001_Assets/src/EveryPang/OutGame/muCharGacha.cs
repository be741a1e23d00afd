/*
 * Runs the character gacha screen: buttons send a paid or coupon draw to the server, and each
 * reply plays a car animation with a white flash before the won character is shown. Each of the
 * four Compleat handlers pairs one reply type with one car effect, then fires the suCharGachaData
 * callbacks cached in OnOpened. StartGachaCarEffect blocks input, and OnGachaEffectEnd, which runs
 * while the screen is fully white, refreshes the buttons, opens the get popup and lifts the block.
 * InitButton picks coupon or priced buttons from the owned coupon counts whenever the screen opens
 * or a draw ends.
 */
namespace EveryPang.OutGame
{
    using MyData.Data;
    using System;
    using System.Collections;
    using UnityEngine;

    public class muCharGacha : uOutGameMainUIBase
    {
        /// <summary>
        /// Car effect played for gold and normal-coupon draws; premium draws use
        /// premiumGachaEffect_.
        /// </summary>
        [SerializeField]
        private UIGachaCarObject normalGachaEffect_;
        public UILabel gachaGoldFreeLabel;
        /// <summary>
        /// Normal coupons owned, read in InitButton; any value above zero switches the gold button
        /// to its free variant.
        /// </summary>
        private int normalCount;
        public GameObject gachaGold;
        public GameObject gachaGoldFree;
        public UILabel gachaGoldPriceLabel;
        /// <summary>
        /// Table id of the gold priced draw, used both for the price label and for the request.
        /// </summary>
        private const int GoldGachaTableID = 11001;
        [SerializeField]
        private UnityEngine.GameObject completeEffect_;
        /// <summary>
        /// Options passed to OnOpened; null when the screen opens without options, in which case
        /// the completion callbacks are skipped.
        /// </summary>
        private suCharGachaData cachedData;
        /// <summary>
        /// Car effect played for ruby and premium-coupon draws.
        /// </summary>
        [SerializeField]
        private UIGachaCarObject premiumGachaEffect_;
        public UILabel gachaRubyFreeLabel;
        private int premiumCount;
        public GameObject gachaRuby;
        public GameObject gachaRubyFree;
        public UILabel gachaRubyPriceLabel;
        /// <summary>
        /// Table id of the ruby priced draw; InitButton and OnClickRuby01 use the same literal
        /// directly.
        /// </summary>
        private const int RubyGachaTableID = 0x2ee1;
        /// <summary>
        /// Sprite whose alpha is faded 0 to 1 to 0 to cover the switch from the car effect to the
        /// result.
        /// </summary>
        [SerializeField]
        private UISprite whiteBlinder_;
        [SerializeField]
        private UIGachaWildPigObject wildPigEffect_;

        /// <summary>
        /// Complete handler for a normal-coupon reply: plays the normal car effect, then, at full
        /// white, shows the first won character and fires BuyCompleat, BuyFreeDataCompleat and
        /// BuyCharCompleat in that order. Reads char_info[0], so the reply must carry at least one
        /// character.
        /// </summary>
        private void CompleatFree_Gold(cs_char_ticket_c data)
        {
            Action del = null;
            StartGachaCarEffect(this.normalGachaEffect_, delegate {
                if (del == null)
                {
                    del = delegate {
                        // Runs before the callbacks, so the buttons are refreshed and the get
                        // popup opened before any listener hears of the draw.
                        this.OnGachaEffectEnd(data.char_info[0]);
                        if (this.cachedData != null)
                        {
                            if (this.cachedData.BuyCompleat != null)
                            {
                                this.cachedData.BuyCompleat();
                            }
                            if (this.cachedData.BuyFreeDataCompleat != null)
                            {
                                this.cachedData.BuyFreeDataCompleat(data);
                            }
                            if (this.cachedData.BuyCharCompleat != null)
                            {
                                this.cachedData.BuyCharCompleat(data.char_info);
                            }
                        }
                    };
                }
                del();
            });
        }

        /// <summary>
        /// Same sequence as CompleatFree_Gold, but with the premium car effect.
        /// </summary>
        private void CompleatFree_Ruby(cs_char_ticket_c data)
        {
            Action del = null;
            StartGachaCarEffect(this.premiumGachaEffect_, delegate {
                if (del == null)
                {
                    del = delegate {
                        this.OnGachaEffectEnd(data.char_info[0]);
                        if (this.cachedData != null)
                        {
                            if (this.cachedData.BuyCompleat != null)
                            {
                                this.cachedData.BuyCompleat();
                            }
                            if (this.cachedData.BuyFreeDataCompleat != null)
                            {
                                this.cachedData.BuyFreeDataCompleat(data);
                            }
                            if (this.cachedData.BuyCharCompleat != null)
                            {
                                this.cachedData.BuyCharCompleat(data.char_info);
                            }
                        }
                    };
                }
                del();
            });
        }

        /// <summary>
        /// Complete handler for a gold priced draw; the reply is a cs_char_random_c, so
        /// BuyDataCompleat is fired in place of BuyFreeDataCompleat.
        /// </summary>
        private void CompleatRandom_Gold(cs_char_random_c data)
        {
            Action del = null;
            StartGachaCarEffect(this.normalGachaEffect_, delegate {
                if (del == null)
                {
                    del = delegate {
                        this.OnGachaEffectEnd(data.char_info[0]);
                        if (this.cachedData != null)
                        {
                            if (this.cachedData.BuyCompleat != null)
                            {
                                this.cachedData.BuyCompleat();
                            }
                            if (this.cachedData.BuyDataCompleat != null)
                            {
                                this.cachedData.BuyDataCompleat(data);
                            }
                            if (this.cachedData.BuyCharCompleat != null)
                            {
                                this.cachedData.BuyCharCompleat(data.char_info);
                            }
                        }
                    };
                }
                del();
            });
        }

        /// <summary>
        /// Same sequence as CompleatRandom_Gold, but with the premium car effect.
        /// </summary>
        private void CompleatRandom_Ruby(cs_char_random_c data)
        {
            Action del = null;
            StartGachaCarEffect(this.premiumGachaEffect_, delegate {
                if (del == null)
                {
                    del = delegate {
                        this.OnGachaEffectEnd(data.char_info[0]);
                        if (this.cachedData != null)
                        {
                            if (this.cachedData.BuyCompleat != null)
                            {
                                this.cachedData.BuyCompleat();
                            }
                            if (this.cachedData.BuyDataCompleat != null)
                            {
                                this.cachedData.BuyDataCompleat(data);
                            }
                            if (this.cachedData.BuyCharCompleat != null)
                            {
                                this.cachedData.BuyCharCompleat(data.char_info);
                            }
                        }
                    };
                }
                del();
            });
        }

        /// <summary>
        /// Fades the blinder's alpha from _fromAlpha to _toAlpha over 0.25 seconds, keeping its
        /// current RGB. For example, fading 0 to 1, after 0.1 seconds rate is 0.4 and alpha is 0.4.
        /// </summary>
        private IEnumerator Co_StartChangeWhiteBlinderAlpha(float _fromAlpha, float _toAlpha)
        {
            float startTime = Time.time;
            Color originColor = this.whiteBlinder_.color;
            originColor.a = _fromAlpha;
            Color goalColor = this.whiteBlinder_.color;
            goalColor.a = _toAlpha;
            float duration = 0.25f;
            while (true)
            {
                float passedTime = Time.time - startTime;
                float rate = passedTime / duration;
                this.whiteBlinder_.color = UnityEngine.Color.Lerp(originColor, goalColor, rate);
                // The check comes after the assignment, so the last frame sets the goal colour
                // exactly; Color.Lerp clamps a rate above 1.
                if (rate >= 1f)
                {
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Fade in, run the callback at full cover, then fade out; each fade is awaited as a nested
        /// coroutine, so the steps never overlap.
        /// </summary>
        private IEnumerator Co_StartWhiteBlinderFadeInOut(Action _onFadeInEnd)
        {
            // Activated here because OnOpened hides it.
            this.whiteBlinder_.gameObject.SetActive(true);
            yield return base.StartCoroutine(this.Co_StartChangeWhiteBlinderAlpha(0f, 1f));
            if (_onFadeInEnd != null)
            {
                // Runs while the blinder is fully opaque, so stopping the effects and opening the
                // popup happen behind it.
                _onFadeInEnd();
            }
            yield return base.StartCoroutine(this.Co_StartChangeWhiteBlinderAlpha(1f, 0f));
        }

        public override eOutGameMainUIType GetUIType()
        {
            return eOutGameMainUIType.MU_CharGacha;
        }

        /// <summary>
        /// Reads both coupon counts, writes the free and price labels, and shows either the free or
        /// the priced button for each currency.
        /// </summary>
        private void InitButton()
        {
            this.normalCount = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.CouponNormal);
            this.premiumCount = UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(MyData.Data.eGoodsType.CouponPremium);
            this.gachaGoldFreeLabel.text = StringLocalUtil.GetStrTable("character_03") + " X " + this.normalCount;
            this.gachaRubyFreeLabel.text = StringLocalUtil.GetStrTable("character_03") + " X " + this.premiumCount;
            // If the table lookup or formatting throws, the error is swallowed and the label keeps
            // its previous text. "N0" formats with group separators and no decimals.
            try
            {
                this.gachaGoldPriceLabel.text = MyData.Data.DataManager.Getmst_character_randombox(GoldGachaTableID).goods_vol.ToString("N0");
            }
            catch
            {
            }
            try
            {
                this.gachaRubyPriceLabel.text = MyData.Data.DataManager.Getmst_character_randombox(0x2ee1).goods_vol.ToString("N0");
            }
            catch
            {
            }
            // Example: normalCount 2 shows gachaGoldFree and hides gachaGold; normalCount 0 does
            // the reverse.
            bool flag = this.normalCount > 0;
            bool flag2 = this.premiumCount > 0;
            this.gachaGold.SetActive(!flag);
            this.gachaGoldFree.SetActive(flag);
            this.gachaRuby.SetActive(!flag2);
            this.gachaRubyFree.SetActive(flag2);
        }

        /// <summary>
        /// Priced gold draw; when the currency check fails, nothing is sent.
        /// </summary>
        public void OnClickGold01()
        {
            if (OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(MyData.Data.eGoodsType.Gold, MyData.Data.DataManager.Getmst_character_randombox(GoldGachaTableID).goods_vol))
            {
                // UpdateCharRandom is registered as the data handler and CompleatRandom_Gold as
                // the complete handler of the same request.
                DelegateSet<cs_char_random_c> set = DelegateSet<cs_char_random_c>.ErrorNDataDel(new Action<cs_char_random_c>(UserInfoManager.Instance.UpdateCharRandom));
                set.AddCompleteDataDel(new Action<cs_char_random_c>(this.CompleatRandom_Gold));

                // The analytics event is recorded before the request is sent, so it counts
                // attempts, including ones the server later rejects.
                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_GOLD_GACHA"));
                UnityEngine.Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_GOLD_GACHA >>>");

                // The sound plays when the request is sent, not when the reply arrives.
                this.OnRequestCharacterGacha();
                WWWRequest.Requestchar_random(set, GoldGachaTableID, null);
            }
        }

        /// <summary>
        /// Normal-coupon draw using ticket kind 7; this method itself makes no local coupon-count
        /// check.
        /// </summary>
        public void OnClickGold10()
        {
            DelegateSet<cs_char_ticket_c> set = DelegateSet<cs_char_ticket_c>.ErrorNDataDel(new Action<cs_char_ticket_c>(UserInfoManager.Instance.UpdateCharFree));
            set.AddCompleteDataDel(new Action<cs_char_ticket_c>(this.CompleatFree_Gold));
            this.OnRequestCharacterGacha();
            WWWRequest.Requestchar_ticket(set, 7, null);
        }

        /// <summary>
        /// Priced ruby draw, gated on owning enough ruby, mirroring OnClickGold01.
        /// </summary>
        public void OnClickRuby01()
        {
            if (OutGameUIManager.Instance.CheckEnoughAndOpenGoodsBuyRecommendPopup(MyData.Data.eGoodsType.Ruby, MyData.Data.DataManager.Getmst_character_randombox(0x2ee1).goods_vol))
            {
                DelegateSet<cs_char_random_c> set = DelegateSet<cs_char_random_c>.ErrorNDataDel(new Action<cs_char_random_c>(UserInfoManager.Instance.UpdateCharRandom));
                set.AddCompleteDataDel(new Action<cs_char_random_c>(this.CompleatRandom_Ruby));

                com.adjust.sdk.Adjust.trackEvent(new com.adjust.sdk.AdjustEvent("ADJUST_EVENT_TOKEN_RUBY_GACHA"));
                UnityEngine.Debug.Log("Adjust Tracked <<< ADJUST_EVENT_TOKEN_RUBY_GACHA >>>");

                this.OnRequestCharacterGacha();
                WWWRequest.Requestchar_random(set, 0x2ee1, null);
            }
        }

        /// <summary>
        /// Premium-coupon draw using ticket kind 8, mirroring OnClickGold10.
        /// </summary>
        public void OnClickRuby10()
        {
            DelegateSet<cs_char_ticket_c> set = DelegateSet<cs_char_ticket_c>.ErrorNDataDel(new Action<cs_char_ticket_c>(UserInfoManager.Instance.UpdateCharFree));
            set.AddCompleteDataDel(new Action<cs_char_ticket_c>(this.CompleatFree_Ruby));
            this.OnRequestCharacterGacha();
            WWWRequest.Requestchar_ticket(set, 8, null);
        }

        public override void OnOpened(OutGameUIOptionBase _optionBase = null)
        {
            base.OnOpened(_optionBase);
            // The option must be a suCharGachaData or null; any other type makes the cast throw.
            this.cachedData = (suCharGachaData) _optionBase;
            this.InitButton();
            // Kept hidden until a draw's fade starts.
            this.whiteBlinder_.gameObject.SetActive(false);
        }

        private void OnGachaEffectEnd(char_info _charInfo)
        {
            this.InitButton();
            this.ShowCharacterGetPopup(_charInfo);
            // Uses the same key string as OnGachaEffectStart, so this release pairs with that
            // block.
            OutGameUIManager.Instance.SetInputBlocker(false, false, base.name + "-OnGachaEffectStart");
        }

        private void OnGachaEffectStart()
        {
            OutGameUIManager.Instance.SetInputBlocker(true, false, base.name + "-OnGachaEffectStart");
        }

        private void OnRequestCharacterGacha()
        {
            SoundManager.Instance.PlayFx("character-gacha", false);
        }

        /// <summary>
        /// Opens the character-get sub UI for the won character.
        /// </summary>
        private void ShowCharacterGetPopup(char_info _charInfo)
        {
            OutGameUIManager.Instance.OpenSubUI(eOutGameSubUIType.SU_CharacterGet, new suCharacterGetUIData(_charInfo, null, true));
        }

        /// <summary>
        /// Blocks input, starts the car and pig effects together, and when the car signals through
        /// its GachaStart callback, runs the white fade; at full white both effects stop and _onEnd
        /// runs.
        /// </summary>
        private void StartGachaCarEffect(UIGachaCarObject _carEffect, Action _onEnd)
        {
            this.OnGachaEffectStart();
            _carEffect.GachaStart(delegate {
                base.StartCoroutine(this.Co_StartWhiteBlinderFadeInOut(delegate {
                    _carEffect.GachaStop();
                    this.wildPigEffect_.ActionStop();
                    _onEnd();
                }));
            });
            // Started right after the car, so both effects play together until the shared stop at
            // full white.
            this.wildPigEffect_.ActionStart();
        }
    }
}
