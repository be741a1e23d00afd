using System.Linq;
using EveryPang.GameServer;
using EveryPang.ObnenixPlatform;
using EveryPang.OutGame;
using MyData.Data;
using UnityEngine;
using Xunit;
using Server = EveryPang.Player.Program;

namespace EveryPang.Tests.OutGame
{
    /// <summary>Start the app: the server-login sequence (NetworkManager.StartServerLogin) against the game server.</summary>
    [Collection(OutGameHost.Collection)]
    public class ServerLoginTests
    {
        static readonly SequenceType[] Steps =
        {
            SequenceType.SERVERSTATE, SequenceType.DATAPATCHCHECK, SequenceType.DATALOAD, SequenceType.JOINCHECK,
            SequenceType.SETTING, SequenceType.PLATFORMFRIEND, SequenceType.INVITEFRIEND, SequenceType.GAMEFRIEND, SequenceType.CHARACTERINFO,
            SequenceType.CHARACTERPIECE, SequenceType.QUESTINFO, SequenceType.ITEMINFO, SequenceType.STAGEINFO,
            SequenceType.MAILINFO, SequenceType.CHECKPUSH, SequenceType.OPENEVENT, SequenceType.LOGINREWARDINFO, SequenceType.ETCINFO, SequenceType.TUTORIAL,
            SequenceType.IMAGENOTICE, SequenceType.MONTHLYINFO, SequenceType.CHARACTERPACKAGE, SequenceType.GAMEDATALOAD,
            SequenceType.END,
        };

        public ServerLoginTests()
        {
            OutGameHost.Boot();
            OutGameHost.LoginGuest();
        }

        [Fact]
        public void A1_ServerLogin_NewUser_MakesAnAccountAndSavesItsUid()
        {
            PlayerPrefs.DeleteKey("UID");

            Assert.Equal(Steps, OutGameHost.ServerLogin());

            UserState user = Assert.Single(Server.Server.Users);
            Assert.Equal(PlatformManager.Instance.PlayerID, user.PlayerId);
            Exchange login = Server.Server.Log.Single(x => x.Page == "cs_obnenix_login");
            Assert.Equal("1", login.Fields["create"]);

            int savedUid;
            Assert.True(SaveLocalUtil.GetValue("UID", out savedUid, -1));
            Assert.Equal(user.Uid, savedUid);
            Assert.Equal(user.Uid, UserInfoManager.Instance.uid);
            Assert.Equal(user.Ukey, UserInfoManager.Instance.ukey);
            Assert.Equal(user.Heart, UserInfoManager.Instance.UserInfo.goodsInfo.GetGoodsCount(eGoodsType.Heart));
            Assert.Equal(user.StageMax, UserInfoManager.Instance.UserInfo.stageInfo_.lastOpenedStageID_);
            Assert.Contains(1, UserInfoManager.Instance.UserInfo.stageInfo_.chapterIdList_RecievedByServer);
            Assert.Equal(0, UserInfoManager.Instance.SelectCharIDX);

            // every request after the login carried the account's uid and ukey
            foreach (Exchange x in Server.Server.Log.SkipWhile(x => x.Page != "cs_obnenix_login").Skip(1).Where(x => x.Fields.ContainsKey("ukey")))
            {
                Assert.Equal(user.Uid.ToString(), x.Fields["uid"]);
                Assert.Equal(user.Ukey.ToString(), x.Fields["ukey"]);
            }
        }

        [Fact]
        public void A1_ServerLogin_ReturningUser_LogsInWithTheSavedUid_AndEachAnswerLandsInUserInfo()
        {
            UserState user = Server.Server.CreateUser(PlatformManager.Instance.PlayerID);
            user.Ruby = 77;
            user.Gold = 1234;
            user.Characters[1] = new Character { CharIdx = 1, CharMidx = 201101, Lv = 3 };
            user.CharIdx = 1;
            user.Pieces[203101] = "110000000000000";
            user.Items[110010] = 4;
            user.Quests[1001] = new EveryPang.GameServer.Quest { Id = 1001, GroupKind = 1, QuestType = 0 };
            user.StageMax = 8;
            for (int s = 1; s < 8; s++)
                user.Stages[s] = new StageRecord { Score = 1000 * s, Grade = 3, Clears = 1 };
            user.Mails.Add(new Mail { Seq = 1, Tab = 2, MsgIdx = 810, GoodsType = GoodsType.Gold, GoodsVol = 300 });
            user.NextMailSeq = 2;
            user.Tutorials[1] = 1;
            user.Push = 0;
            Server.Server.Notices.Add(new Notice { MsgType = 10, MsgIndex = 1 });
            SaveLocalUtil.SaveValue("UID", user.Uid);

            Assert.Equal(Steps, OutGameHost.ServerLogin());

            Assert.Single(Server.Server.Users);
            Exchange login = Server.Server.Log.Single(x => x.Page == "cs_obnenix_login");
            Assert.Equal("0", login.Fields["create"]);
            Assert.Equal(user.Uid.ToString(), login.Fields["uid"]);

            UserInfo info = UserInfoManager.Instance.UserInfo;
            Assert.Equal(user.Ukey, UserInfoManager.Instance.ukey);                                  // JOINCHECK
            Assert.Equal(77, info.goodsInfo.GetGoodsCount(eGoodsType.Ruby));
            Assert.Equal(1234, info.goodsInfo.GetGoodsCount(eGoodsType.Gold));
            Assert.Equal(0, info.settingInfo_.recievedInfo_.push);                                   // SETTING
            Assert.Equal(201101, info.characterInfo.characterInfos.Single().char_midx);              // CHARACTERINFO
            Assert.Equal(1, UserInfoManager.Instance.SelectCharIDX);
            Assert.Equal("110000000000000", info.characterPuzzleInfo.SearchCharInfoFromIdx(203101).piece);  // CHARACTERPIECE
            Assert.True(info.questInfo_.IsUserQuest(1001));                                          // QUESTINFO
            Assert.Equal(4, UserInfoManager.Instance.GetItemInfo(110010).vol);                       // ITEMINFO
            Assert.Equal(8, info.stageInfo_.lastOpenedStageID_);                                     // STAGEINFO
            Assert.Equal(3, info.stageInfo_.GetStageClearGrade(7));
            Assert.Contains(info.mailInfo.giftMailList, m => m.recievedInfo_.seq == 1);              // MAILINFO
            Assert.True(info.tutorialInfo_.IsTutorialAlreadyComplete(1));                            // TUTORIAL
            Assert.NotNull(info.monthlyInfo.cachedMonthlyData);                                      // MONTHLYINFO
            Assert.Contains(Server.Server.Log, x => x.Page == "cs_image_notice_info");               // IMAGENOTICE
            Assert.Contains(Server.Server.Log, x => x.Page == "cs_push_gift");                       // CHECKPUSH
            Assert.Contains(Server.Server.Log, x => x.Page == "cs_etc_info");                        // ETCINFO
            Assert.Contains(Server.Server.Log, x => x.Page == "cs_package_character_info");          // CHARACTERPACKAGE
        }

        [Fact]
        public void A1_WrongUkey_IsRefusedByTheServer_AndWWWResponseShowsTheErrorAndQuits()
        {
            OutGameHost.ServerLogin();
            UserState user = Server.Server.Users.Single();
            user.Ukey++;   // the account logged in elsewhere: this session's ukey is no longer the account's

            bool completed = false;
            var del = DelegateSet<cs_item_info_c>.ErrorNDataDel(data => completed = true);
            WWWRequest.Requestitem_info(del);
            Assert.True(OutGameHost.Pump(() => Server.Server.Log.Last().Page == "cs_item_info" && !WWWManager.Instance.IsRequest));

            Assert.Contains("\"error\":6", Server.Server.Log.Last().Answer);
            Assert.False(completed);
            uOutGamePopUpUIBase popup = OutGameUIManager.Instance.CurPopUpUI_;
            Assert.NotNull(popup);
            Assert.Equal(StringLocalUtil.ProcotolError(6), ((popOneBtn)popup).msgLB.text);

            ((popOneBtn)popup).OnClickComfirm();
            Assert.True(OutGameHost.Pump(() => EngineHost.QuitRequested));
        }

        [Fact]
        public void A1_MasterData_BuiltFromTheSqlText_IsLookedUpByKey()
        {
            OutGameHost.ServerLogin();

            mst_stage[] chapter2 = DataManager.Getmst_stage_chapter_index(2);
            Assert.Equal(Enumerable.Range(21, 20), chapter2.Select(s => s.stage_index));
            Assert.Equal(2, DataManager.Getmst_stage_stage_index(21)[0].chapter_index);
            Assert.Equal(1800, DataManager.GetMST_CONFIG(1).heart_charge_time);
            Assert.Equal("char_201101", DataManager.Getmst_character(201101).char_name_id);
            Assert.Equal(2, DataManager.GetMST_ITEM_SHOP_item_price(110010).Length);
            Assert.Equal(eItemKind.Ready, DataManager.GetMST_ITEM_id(110010)[0].item_kind);
            Assert.Null(DataManager.Getmst_character(999999));
            Assert.Equal("Baram", StringLocalUtil.MIDXToName(201101));
        }
    }
}
