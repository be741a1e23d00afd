using System.Linq;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // The map's HUD (MU_MainMenu's top and bottom HUD): a tap on each button opens its screen.
    public class HudTests
    {
        [Fact]
        public void W2_Hud_EachButtonOpensItsScreen()
        {
            var s = WorldMapSession.Start(x => x.NoTutorials());
            var ui = OutGameUIManager.Instance;
            Transform[] hud = WorldMapSession.MainMenu.GetComponentsInChildren<Transform>(true);
            void Tap(string button) => hud.Single(t => t.name == button).gameObject.SendMessage("OnClick");
            uTopPriceHud Hud(string goods) => hud.Single(t => t.name == goods).GetComponent<uTopPriceHud>();

            // uOpenSubUIBtn: NGUI sends the tap to the button's UIEventTrigger; uTopPriceHud: gold charge (a sub screen)
            foreach (var (tap, screen) in new (System.Action, eOutGameSubUIType)[] {
                (() => Tap("MailBtn"), eOutGameSubUIType.SU_Mail), (() => Tap("OptionBtn"), eOutGameSubUIType.SU_Option),
                (() => Tap("LuckyCapsuleBtn"), eOutGameSubUIType.SU_LuckyCapsule), (() => Hud("GoldHud").OnclickHud(), eOutGameSubUIType.SU_GoldCharge) })
            {
                tap();
                s.Settle();
                Assert.Equal(screen, ui.CurSubUI_.GetUIType());
                ui.CurSubUI_.OnClickClose();
                s.Settle();
                Assert.Null(ui.CurSubUI_);
            }

            // uTopPriceHud: heart charge and ruby shop (popups)
            foreach (var (goods, popup) in new[] { ("HeartHud", eOutGamePopUpUIType.POP_HeartCharge), ("RubyHud", eOutGamePopUpUIType.POP_RubyShop) })
            {
                Hud(goods).OnclickHud();
                s.Settle();
                Assert.Equal(popup, ui.CurPopUpUI_.GetUIType());
                s.CloseStartPopups();
            }

            // uOpenMainUIBtn: the characters screen
            Tap("CharacterBtn");
            Assert.True(s.Run(() => ui.CurMainUI_ is muCharacter), "MU_Character");
        }
    }
}
