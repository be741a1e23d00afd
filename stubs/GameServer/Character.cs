// Stand-in for the game server's character and item pages: lists, the first character, the selected character,
// and the harvest skill.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace EveryPang.GameServer
{
    public partial class GameServer
    {
        void RegisterCharacter()
        {
            On("char_info", "count char_info[]", r => CharList(r.User, r.Now));
            On("char_piece_info", "char_piece[]", r => new JsonObject
            {
                ["char_piece"] = Array(r.User.Pieces.Keys.OrderBy(m => m).Select(m => (JsonNode)PieceJson(r.User, m))),
            });
            On("item_info", "count item_info[]", r =>
            {
                var items = r.User.Items.Where(kv => kv.Value > 0).OrderBy(kv => kv.Key).ToList();
                return new JsonObject
                {
                    ["count"] = items.Count,
                    ["item_info"] = Array(items.Select(kv => (JsonNode)new JsonObject { ["item_midx"] = kv.Key, ["vol"] = kv.Value })),
                };
            });

            On("char_select", "char_info[]", r =>
            {
                UserState u = r.User;
                int midx = r.I("char_midx");
                Require(Master.Find("mst_character", "id", midx) != null, Err.Char);
                Character ch = u.FindMidx(midx);
                Require(ch != null || u.Characters.Count == 0, Err.Char);
                var g = new Gain();
                if (ch == null)
                    ch = AddCharacter(u, r.Now, midx, g);
                u.CharIdx = ch.CharIdx;
                return new JsonObject { ["char_info"] = new JsonArray(CharJson(ch, r.Now)) };
            });
            On("char_change", "char_idx", r =>
            {
                Require(r.User.Characters.ContainsKey(r.I("char_idx")), Err.Char);
                r.User.CharIdx = r.I("char_idx");
                return new JsonObject { ["char_idx"] = r.User.CharIdx };
            });
            On("char_skill_get", "final_goods_info[] char_info[] mail_box_info[]", r =>
            {
                UserState u = r.User;
                Character ch;
                Require(u.Characters.TryGetValue(r.I("char_idx"), out ch), Err.Char);
                Row skill = HarvestSkill(ch.CharMidx);
                Require(skill != null, Err.NoState);
                Require(r.Now >= ch.SkillReadyAt, Err.NoTime);
                var g = new Gain();
                Grant(u, r.Now, skill, g);
                ch.SkillReadyAt = r.Now.AddSeconds(HarvestSeconds(skill, Master.Find("mst_character", "id", ch.CharMidx), ch));
                g.AddChar(ch);
                var a = new JsonObject();
                Fill(r, a, g);
                return a;
            });
        }

        /// <summary>count and char_info of a user's characters (cs_char_info, cs_friend_char).</summary>
        JsonObject CharList(UserState u, DateTime now)
        {
            return new JsonObject
            {
                ["count"] = u.Characters.Count,
                ["char_info"] = Array(u.Characters.Values.OrderBy(c => c.CharIdx).Select(c => (JsonNode)CharJson(c, now))),
            };
        }
    }
}
