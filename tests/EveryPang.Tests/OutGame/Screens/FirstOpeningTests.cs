using EveryPang.OutGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace EveryPang.Tests.OutGame.Screens
{
    // muFirstOpening -> muCharacterSelect -> cs_char_select -> the first stage (cs_game_start, scene "Game")
    public class FirstOpeningTests
    {
        [Fact]
        public void W1_NewUserChoosesTheFirstCharacterAndStartsTheFirstStage()
        {
            ScreensHost.BootToLoginButtons().OnClickGuestLogin();
            ScreensHost.RunUntilMainUI<muFirstOpening>();
            muCharacterSelect select = ScreensHost.RunUntilMainUI<muCharacterSelect>();

            select.OnClickRightCharacter();
            Assert.Equal(1, select._selectIndex);
            select.OnConfirm();
            Assert.True(ScreensHost.Until(() => select._dialog.activeSelf), "the first dialogue");
            Assert.Equal("202101", ScreensHost.Last("cs_char_select").Fields["char_midx"]);
            Assert.Equal(202101, UserInfoManager.Instance.SelectCharMIDX);

            EngineHost.RunFrames(30);
            select.OnClickNext();   // the whole line
            EngineHost.RegisterScene("Game", () => { });   // the board itself is for the InGame tests
            select.OnClickNext();   // on to the first stage
            Assert.True(ScreensHost.Until(() => SceneManager.GetActiveScene().name == "Game"), "scene Game");
            Assert.Contains("cs_game_start", ScreensHost.Pages);
        }
    }
}
