using System.Linq;
using EveryPang.OutGame;
using UnityEngine;
using Xunit;

namespace EveryPang.Tests.WorldMap
{
    // W2: the map's HUD (MU_MainMenu's top and bottom HUD): a tap on each button opens its screen.
    public class HudTests
    {
        [Fact]
        public void W2_Hud_EachButtonOpensItsScreen()
        {
            var s = WorldMapSession.Start(x => x.NoTutorials());
            var ui = OutGameUIManager.Instance;
            Transform[] hud = WorldMapSession.MainMenu.GetComponentsInChildren<Transform>(true);

            // uOpenSubUIBtn: NGUI sends the tap to the button's UIEventTrigger
            foreach (var (button, screen) in new[] { ("MailBtn", eOutGameSubUIType.SU_Mail), ("OptionBtn", eOutGameSubUIType.SU_Option),
                ("LuckyCapsuleBtn", eOutGameSubUIType.SU_LuckyCapsule) })
            {
                hud.Single(t => t.name == button).gameObject.SendMessage("OnClick");
                s.Settle();
                Assert.Equal(screen, ui.CurSubUI_.GetUIType());
                ui.CurSubUI_.OnClickClose();
                s.Settle();
                Assert.Null(ui.CurSubUI_);
            }

            // uTopPriceHud: heart charge, ruby shop (popups) and gold charge (a sub screen)
            hud.Single(t => t.name == "HeartHud").GetComponent<uTopPriceHud>().OnclickHud();
            s.Settle();
            Assert.Equal(eOutGamePopUpUIType.POP_HeartCharge, ui.CurPopUpUI_.GetUIType());
            s.CloseStartPopups();
            hud.Single(t => t.name == "RubyHud").GetComponent<uTopPriceHud>().OnclickHud();
            s.Settle();
            Assert.Equal(eOutGamePopUpUIType.POP_RubyShop, ui.CurPopUpUI_.GetUIType());
            s.CloseStartPopups();
            hud.Single(t => t.name == "GoldHud").GetComponent<uTopPriceHud>().OnclickHud();
            s.Settle();
            Assert.Equal(eOutGameSubUIType.SU_GoldCharge, ui.CurSubUI_.GetUIType());
            ui.CurSubUI_.OnClickClose();
            s.Settle();
            Assert.Null(ui.CurSubUI_);

            // uOpenMainUIBtn: the characters screen
            hud.Single(t => t.name == "CharacterBtn").gameObject.SendMessage("OnClick");
            Assert.True(s.Run(() => ui.CurMainUI_ is muCharacter), "MU_Character");
        }
    }
}
