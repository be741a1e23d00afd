using System.Linq;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using EveryPang.Tests.WorldMap;
using UnityEngine;
using Xunit;
using static EveryPang.Tests.Social.SocialHost;

namespace EveryPang.Tests.Social
{
    /// <summary>
    /// After clearing a review_stage stage, the map asks for a review (OutGameUIManager.CheckAndShowReviewRequestPopup,
    /// muMainMenu's call when it moves the character on): cs_review_set and the store page.
    /// </summary>
    [Collection(SocialHost.Collection)]
    public class ReviewTests
    {
        [Fact]
        public void Review_AfterAReviewStage_AskedOnce_ReviewSetAndTheStoreOpened()
        {
            const int reviewStage = 8;
            UserState u = OnMap("review-1", PlatformManager.eLoginType.Obnenix);
            Assert.Contains(Server.Master.Table("review_stage"), r => r.I("stage") == reviewStage);
            // the stages up to it were played (on the server's pages, as the board reported them)
            for (int stage = 1; stage <= reviewStage; stage++)
            {
                u.Heart = 5;
                WorldMapSession.Page(u, "game_start", "stage_idx", stage.ToString(), "item_info", "null");
                WorldMapSession.Page(u, "game_end", "stage_idx", stage.ToString(), "start_key", u.StartKey, "clear_flag", "1", "score", "3000",
                    "grade", "3", "quest_block_info", "null", "special_char_drop", "0", "remain_turn", "0", "fail_remain_mission", "null");
            }
            var before = UserInfoManager.Instance;
            AppController.Instance.ResetApp();
            Assert.IsType<muMainMenu>(Restarted(before));
            Settle();

            bool closed = false;
            Assert.False(UI.CheckAndShowReviewRequestPopup(reviewStage + 1, null)); // not a review stage
            Assert.True(UI.CheckAndShowReviewRequestPopup(reviewStage, () => closed = true));
            Assert.True(Pump(() => UI.CurPopUpUI_ is popReviewRequest));
            Assert.Equal(1, PlayerPrefs.GetInt("ReviewPopupDisplayedCount"));
            Frames(30);
            ((popReviewRequest)UI.CurPopUpUI_).OnClickConfirm();
            Assert.True(Pump(() => u.Review == 1 && closed && !(UI.CurPopUpUI_ is popReviewRequest)));
            Assert.Equal("market://details?id=com.example.game", EngineHost.OpenedUrls.Last());
            Assert.True(UserInfoManager.Instance.UserInfo.reviewInfo_.IsAlreadyReviewed());
            // reviewed: the next review stage asks no more
            Assert.False(UI.CheckAndShowReviewRequestPopup(Server.Master.Table("review_stage").Max(r => r.I("stage")), null));
        }
    }
}
