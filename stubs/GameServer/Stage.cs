// Stand-in for the game server's stage pages: stage info per chapter, game start (start key) and end (scores,
// medals, the next stage, clear rewards, pieces), continue, in-game items, village restore rewards and quests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace EveryPang.GameServer
{
    public partial class GameServer
    {
        const int ClearFlag = 1;
        int _nextKey = 1;

        void RegisterStage()
        {
            On("stage_info", "stage_max stage_cur stage_info[] village_restore_info[] max_open_flag", StageInfo);
            On("game_start", "add_turn stage_idx start_key$ final_goods_info[] quest_info[] special_char_drop heart heart_time heart_charge_time stage_fail sb_drop_flag", GameStart);
            On("game_end", "stage_max quest_info[] final_goods_info[] char_info[] stage_info[] village_restore_info[] char_piece[] char_piece_idx e1_clear_flag "
                + "heart heart_time heart_charge_time clear_goods_info[] mail_box_info[] stage_fail sb_info[]", GameEnd);
            On("game_use_item", "quest_info[] final_goods_info[]", r =>
            {
                var g = new Gain();
                UseItems(r.User, r.J("item_info"), g, Err.GameItem);
                var a = new JsonObject { ["quest_info"] = QuestList(r.User, r.Now, r.User.Quests.Values) };
                Fill(r, a, g);
                return a;
            });
            On("game_consecutively", "add_turn final_goods_info[]", r =>
            {
                UserState u = r.User;
                Require(u.StartKey.Length > 0 && r.S("start_key") == u.StartKey && r.I("stage_idx") == u.StartStage, Err.GameKey);
                var prices = Master.Table("MST_ITEM_ADD_TURN").OrderBy(x => x.I("buy_count")).ThenBy(x => x.I("shop_id")).ToList();
                Require(prices.Count > 0, Err.MstInfo);
                Require(r.I("add_turn") == u.ContinueCount, Err.GameCnt);
                int cap = Master.Config.I("max_add_turn");
                Require(cap <= 0 || u.ContinueCount < cap, Err.GameAddTurn);
                Row price = prices[Math.Min(u.ContinueCount, prices.Count - 1)];
                var g = new Gain();
                Spend(u, r.Now, price.I("goods_type"), price.I("goods_vol"), g);
                u.ContinueCount++;
                var a = new JsonObject { ["add_turn"] = u.ContinueCount };
                Fill(r, a, g);
                return a;
            });
            On("village_reward_req", "chapter build_num char_piece[] char_info[] quest_info[] char_piece_idx final_goods_info[] get_goods_info[]", r =>
            {
                UserState u = r.User;
                Row v = Master.Table("mst_village_restore").FirstOrDefault(x => x.I("chapter") == r.I("chapter") && x.I("build_num") == r.I("build_num"));
                Require(v != null, Err.VillageNotExist);
                Require(!u.VillageRewarded.Contains(v.I("id")), Err.VillageReward);
                Require(VillageComplete(u, v), Err.VillageNotComplete);
                u.VillageRewarded.Add(v.I("id"));
                var g = new Gain();
                Grant(u, r.Now, v, g);
                var a = new JsonObject { ["chapter"] = v.I("chapter"), ["build_num"] = v.I("build_num") };
                Fill(r, a, g);
                return a;
            });
            On("quest_info", "quest_info[]", r =>
            {
                GiveQuests(r.User, r.Now, new List<Quest>());
                return new JsonObject { ["quest_info"] = QuestList(r.User, r.Now, r.User.Quests.Values) };
            });
            On("quest_reward", "req_quest_idx quest_info[] final_goods_info[] char_info[] char_piece[] char_piece_idx get_goods_info[]", r =>
            {
                UserState u = r.User;
                int id = r.I("quest_idx");
                ExpireQuests(u, r.Now);
                Quest q;
                Require(u.Quests.TryGetValue(id, out q), Err.QuestNone);
                Require(q.State == 1, Err.QuestRewardState);
                Row mst = Master.Find("MST_QUEST", "id", id);
                var g = new Gain();
                if (mst != null)
                    Grant(u, r.Now, mst, g);
                q.State = 2;
                u.Quests.Remove(id);
                u.QuestsDone.Add(id);
                var changed = new List<Quest>();   // the quests the player has now: the rewarded one is gone (the client drops req_quest_idx)
                Row next = mst == null || mst.I("next_id") <= 0 ? null : Master.Find("MST_QUEST", "id", mst.I("next_id"));
                if (next != null && !u.QuestsDone.Contains(next.I("id")) && !u.Quests.ContainsKey(next.I("id")))
                    changed.Add(AddQuest(u, r.Now, next));
                GiveQuests(u, r.Now, changed);
                var a = new JsonObject { ["req_quest_idx"] = id, ["quest_info"] = QuestList(u, r.Now, changed) };
                Fill(r, a, g);
                return a;
            });
        }

        JsonObject StageInfo(Req r)
        {
            UserState u = r.User;
            int chapter = r.I("chapter_index");
            var stages = Master.Where("mst_stage", "chapter_index", chapter).OrderBy(s => s.I("stage_index")).ToList();
            Require(stages.Count > 0, Err.StageChapter);
            int nextChapter = Master.Table("mst_stage").Select(s => s.I("chapter_index")).Where(c => c > chapter).DefaultIfEmpty(0).Min();
            bool chapterDone = stages.All(s => Cleared(u, s.I("stage_index")));
            int maxChapter = ChapterOf(u.StageMax);
            return new JsonObject
            {
                ["stage_max"] = u.StageMax, ["stage_cur"] = u.StageCur,
                ["stage_info"] = Array(stages.Select(s => (JsonNode)StageJson(u, s.I("stage_index")))),
                ["village_restore_info"] = Array(Master.Where("mst_village_restore", "chapter", chapter).Select(v => (JsonNode)VillageJson(u, v))),
                ["max_open_flag"] = chapter == maxChapter && chapterDone && nextChapter > 0 ? 1 : 0,
            };
        }

        JsonObject GameStart(Req r)
        {
            UserState u = r.User;
            int stageIdx = r.I("stage_idx");
            Row stage = Master.Find("mst_stage", "stage_index", stageIdx);
            Require(stage != null, Err.StageInfo);
            Require(stageIdx <= u.StageMax, Err.GameStage);
            var g = new Gain();
            bool freeHeart = u.UnlimitedHeartUntil > r.Now || Notices.Any(n => n.MsgType == 10 && n.Start <= r.Now && r.Now < n.End);
            Require(freeHeart || u.Heart >= 1, Err.GameHeart);
            UseItems(u, r.J("item_info"), g, Err.GameItem);
            if (!freeHeart)
                Spend(u, r.Now, GoodsType.Heart, 1, g);
            u.StartKey = (_nextKey++).ToString("x4") + NextRandom(0x10000).ToString("x4");
            u.StartStage = stageIdx;
            u.ContinueCount = 0;
            u.StageCur = stageIdx;
            StageRecord rec = Record(u, stageIdx);
            int special = stage.I("Special_character");
            u.StartSpecialDrop = stage.I("Special_check") == 1 && special > 0 && u.FindMidx(special) == null
                && NextRandom(100) < stage.I("Special_Probability") ? 1 : 0;
            var a = new JsonObject
            {
                ["stage_idx"] = stageIdx, ["start_key"] = u.StartKey, ["add_turn"] = 0,
                ["quest_info"] = QuestList(u, r.Now, u.Quests.Values),
                ["special_char_drop"] = u.StartSpecialDrop, ["stage_fail"] = rec.Fails,
                ["sb_drop_flag"] = stage.I("smart_balance") == 1 && SmartBalance(rec.Fails) != null ? 1 : 0,
            };
            PutHearts(r, a);
            Fill(r, a, g);
            return a;
        }

        JsonObject GameEnd(Req r)
        {
            UserState u = r.User;
            int stageIdx = r.I("stage_idx");
            Require(u.StartKey.Length > 0 && r.S("start_key") == u.StartKey && stageIdx == u.StartStage, Err.GameKey);
            u.StartKey = string.Empty;
            Row stage = Master.Find("mst_stage", "stage_index", stageIdx);
            StageRecord rec = Record(u, stageIdx);
            var g = new Gain();
            var quests = new List<Quest>();
            var a = new JsonObject();
            if (r.I("clear_flag") == ClearFlag)
            {
                int grade = Math.Max(0, Math.Min(3, r.I("grade")));
                bool first = rec.Clears == 0;
                rec.Clears++;
                rec.Fails = 0;
                rec.Score = Math.Max(rec.Score, r.I("score"));
                rec.Grade = Math.Max(rec.Grade, grade);
                int next = Master.Table("mst_stage").Select(s => s.I("stage_index")).Where(s => s > stageIdx).DefaultIfEmpty(stageIdx).Min();
                u.StageMax = Math.Max(u.StageMax, next);

                Character ch;
                string expColumn = grade >= 3 ? "gold_exp" : grade == 2 ? "silver_exp" : grade == 1 ? "bronze_exp" : null;
                if (expColumn != null && u.Characters.TryGetValue(u.CharIdx, out ch))
                    AddExp(ch, Master.Config.I(expColumn), g);

                if (first)
                {
                    foreach (var reward in Master.Where("MST_CLEAR_REWARD", "stage", stageIdx))
                        MailGoods(u, r.Now, MailMsg.ClearReward, reward, g);
                    int chapter = stage == null ? 0 : stage.I("chapter_index");
                    if (chapter > 0 && Master.Where("mst_stage", "chapter_index", chapter).Max(s => s.I("stage_index")) == stageIdx)
                        foreach (var reward in Master.Where("mst_chapter_clear_reward", "chapter_index", chapter))
                            MailGoods(u, r.Now, MailMsg.ChapterReward, reward, g);
                    if (Master.Config.I("everytown_stage") == stageIdx && stageIdx > 0)
                        g.Mails.Add(AddMail(u, r.Now, 2, MailMsg.Everytown, 0, 0, 0));
                }
                if (r.I("special_char_drop") == 1 && u.StartSpecialDrop == 1 && stage != null)
                    AddPieces(u, r.Now, stage.I("Special_character"), 1, g);
                u.StartSpecialDrop = 0;

                ExpireQuests(u, r.Now);
                var blocks = r.J("quest_block_info").OfType<JsonObject>().ToList();
                foreach (Quest q in u.Quests.Values.Where(q => q.State == 0).ToList())
                {
                    Row mst = Master.Find("MST_QUEST", "id", q.Id);
                    if (mst == null)
                        continue;
                    if (mst.I("quest_type") == 8800 || mst.I("quest_type") == 8900)
                        q.Progress += blocks.Where(b => (int?)b["block_midx"] == mst.I("goal_block")).Sum(b => (int?)b["vol"] ?? 0);
                    else if (mst.I("goal_val") == 0 || mst.I("goal_val") == stageIdx)
                        q.Progress++;
                    int goal = Math.Max(1, mst.I("goal_vol"));
                    if (q.Progress >= goal)
                    {
                        q.Progress = goal;
                        q.State = 1;
                    }
                    quests.Add(q);
                }
                GiveQuests(u, r.Now, quests);
                a["e1_clear_flag"] = first ? 1 : 0;
                a["stage_info"] = new JsonArray(StageJson(u, stageIdx));
                a["village_restore_info"] = Array(Master.Table("mst_village_restore").Where(v => VillageStages(v).Contains(stageIdx)).Select(v => (JsonNode)VillageJson(u, v)));
            }
            else
            {
                rec.Fails++;
                Row sb = stage != null && stage.I("smart_balance") == 1 ? SmartBalance(rec.Fails) : null;
                if (sb != null)
                    a["sb_info"] = Array(Enumerable.Range(1, 4).Where(i => sb.I("goods_type" + i) > 0)
                        .Select(i => (JsonNode)Goods(sb.I("goods_type" + i), sb.I("goods_price" + i), sb.I("goods_vol" + i))));
            }
            a["stage_max"] = u.StageMax;
            a["stage_fail"] = rec.Fails;
            a["quest_info"] = QuestList(u, r.Now, quests);
            PutHearts(r, a);
            Fill(r, a, g);
            return a;
        }

        /// <summary>Takes the items of an item_info list; refuses when one is short.</summary>
        static void UseItems(UserState u, JsonArray items, Gain g, int error)
        {
            var use = new Dictionary<int, int>();
            foreach (JsonObject item in items.OfType<JsonObject>())
            {
                int midx = (int?)item["item_midx"] ?? 0;
                int vol = (int?)item["vol"] ?? 0;
                if (vol > 0)
                    use[midx] = (use.ContainsKey(midx) ? use[midx] : 0) + vol;
            }
            foreach (var kv in use)
                Require(u.ItemCount(kv.Key) >= kv.Value, error);
            foreach (var kv in use)
            {
                u.Items[kv.Key] = u.ItemCount(kv.Key) - kv.Value;
                g.Items.Add(kv.Key);
            }
        }

        static StageRecord Record(UserState u, int stageIdx)
        {
            StageRecord rec;
            if (!u.Stages.TryGetValue(stageIdx, out rec))
                u.Stages[stageIdx] = rec = new StageRecord();
            return rec;
        }

        static bool Cleared(UserState u, int stageIdx)
        {
            StageRecord rec;
            return u.Stages.TryGetValue(stageIdx, out rec) && rec.Clears > 0;
        }

        int ChapterOf(int stageIdx)
        {
            Row s = Master.Find("mst_stage", "stage_index", stageIdx);
            return s == null ? 0 : s.I("chapter_index");
        }

        static JsonObject StageJson(UserState u, int stageIdx)
        {
            StageRecord rec;
            u.Stages.TryGetValue(stageIdx, out rec);
            bool cleared = rec != null && rec.Clears > 0;
            return new JsonObject { ["stage_idx"] = stageIdx, ["score"] = cleared ? rec.Score : 0, ["grade"] = cleared ? rec.Grade : 0 };
        }

        static IEnumerable<int> VillageStages(Row v)
        {
            return Enumerable.Range(1, 7).Select(i => v.I("stage" + i)).Where(s => s > 0);
        }

        /// <summary>As the client counts it: need_stage_num of the building's stages cleared, each with a gold medal.</summary>
        static bool VillageComplete(UserState u, Row v)
        {
            int cleared = VillageStages(v).Count(s => Cleared(u, s));
            int golds = VillageStages(v).Count(s => Cleared(u, s) && u.Stages[s].Grade >= 3);
            return v.I("need_stage_num") <= cleared && v.I("need_stage_num") <= golds;
        }

        static JsonObject VillageJson(UserState u, Row v)
        {
            int flag = u.VillageRewarded.Contains(v.I("id")) ? 2 : VillageComplete(u, v) ? 1 : 0;
            return new JsonObject { ["chapter"] = v.I("chapter"), ["build_num"] = v.I("build_num"), ["reward_flag"] = flag };
        }

        Row SmartBalance(int fails)
        {
            return Master.Table("mst_smart_balance").Where(s => s.I("failure_count") > 0 && s.I("failure_count") <= fails)
                .OrderByDescending(s => s.I("failure_count")).FirstOrDefault();
        }

        // ---- quests ----

        /// <summary>Gives every quest whose location (a stage) is open and that no other quest leads to.</summary>
        void GiveQuests(UserState u, DateTime now, List<Quest> changed)
        {
            var rows = Master.Table("MST_QUEST");
            var chained = new HashSet<int>(rows.Select(q => q.I("next_id")).Where(n => n > 0));
            foreach (Row row in rows.OrderBy(q => q.I("id")))
            {
                int id = row.I("id");
                if (chained.Contains(id) || u.Quests.ContainsKey(id) || u.QuestsDone.Contains(id) || row.I("location") > u.StageMax)
                    continue;
                changed.Add(AddQuest(u, now, row));
            }
        }

        static Quest AddQuest(UserState u, DateTime now, Row row)
        {
            var q = new Quest
            {
                Id = row.I("id"), Kind = row.I("kind"), GroupKind = row.I("group_kind"), QuestType = row.I("quest_type"),
                EndAt = row.I("goal_time") > 0 ? now.AddHours(row.I("goal_time")) : DateTime.MaxValue,
            };
            u.Quests[q.Id] = q;
            return q;
        }

        static void ExpireQuests(UserState u, DateTime now)
        {
            foreach (Quest q in u.Quests.Values.Where(q => q.State == 0 && q.EndAt <= now).ToList())
            {
                u.Quests.Remove(q.Id);
                u.QuestsDone.Add(q.Id);
            }
        }

        static JsonArray QuestList(UserState u, DateTime now, IEnumerable<Quest> quests)
        {
            ExpireQuests(u, now);
            return Array(quests.Distinct().Select(q => (JsonNode)new JsonObject
            {
                ["quest_idx"] = q.Id, ["kind"] = q.Kind, ["group_kind"] = q.GroupKind, ["quest_type"] = q.QuestType,
                ["state"] = q.State, ["goal_vol"] = q.Progress, ["end_date"] = Secs(now, q.EndAt),
            }));
        }
    }
}
