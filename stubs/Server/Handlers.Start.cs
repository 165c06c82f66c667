// Stand-in for the game's server: the API calls on the start path (login, blank refresh, tutorial
// step, home with the day's login bonus).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        int nextUserId = 1;

        void RegisterStartHandlers()
        {
            Handlers["auth/login/index"] = Login;
            // The user tables asked for in common.user_table come back with every call.
            Handlers["util/blank"] = r => new ApiReply();
            // common.tutorial_step (set by the caller or the tutorial) has already been stored.
            Handlers["util/tutorial"] = r => new ApiReply();
            Handlers["user/home/index"] = Home;
        }

        ApiReply Login(ApiRequest r)
        {
            string uuid = (string)r.Action["uuid"];
            if (string.IsNullOrEmpty(uuid)) return ApiReply.Error(STATUS_WARNING, "uuidがありません。");
            UserState user;
            // An unknown uuid gets a new user whether or not new_uuid_flg is set: this server's
            // state lasts only while it runs.
            if (!Users.TryGetValue(uuid, out user))
            {
                user = UserState.Create(nextUserId++, uuid, Masters, NewUserTutorialStep, r.Now);
                EnsureRoom(user, r.Now);
                Users[uuid] = user;
            }
            AddAuthKey(user, Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant());
            r.User = user;
            var reply = new ApiReply();
            reply.Action["auth_key"] = user.AuthKey;
            reply.Action["new_user_flg"] = user.LastLoginBonusDay == null ? 1 : 0;
            return reply;
        }

        static bool InPeriod(Dictionary<string, JsonNode> row, DateTime day)
        {
            DateTime d;
            if (row.ContainsKey("open_date") && DateTime.TryParse((string)row["open_date"], out d) && day < d.Date) return false;
            if (row.ContainsKey("close_date") && DateTime.TryParse((string)row["close_date"], out d) && day > d) return false;
            return true;
        }

        ApiReply Home(ApiRequest r)
        {
            var reply = new ApiReply();
            reply.Action["login_bonus_data"] = LoginBonus(r.User, r.Now.Date);
            return reply;
        }

        // On the first home call of a day each login bonus moves one day on; the entries list the
        // days given so far in its current round (repeat_flg starts a new round after the last item).
        // In the tutorial the day's bonus waits for the home call of its last step (LAST), whose end
        // shows it.
        JsonArray LoginBonus(UserState user, DateTime today)
        {
            var list = new JsonArray();
            if (user.LastLoginBonusDay == today) return list;
            if (user.TutorialStep < Masters.Rows("m_front_tutorial_transition").Where(t => (string)t["tutorial_step_key"] == "LAST").Select(t => ToInt(t["tutorial_step_id"])).DefaultIfEmpty(0).First()) return list;
            user.LastLoginBonusDay = today;
            var items = Masters.Rows("m_login_bonus_item");
            foreach (var bonus in Masters.Rows("m_login_bonus"))
            {
                if (!InPeriod(bonus, today)) continue;
                int id = ToInt(bonus["login_bonus_id"]);
                var nos = items.Where(i => ToInt(i["login_bonus_id"]) == id).Select(i => ToInt(i["no"])).OrderBy(n => n).ToList();
                if (nos.Count == 0) continue;
                int days;
                user.LoginBonusDays.TryGetValue(id, out days);
                bool repeat = bonus.ContainsKey("repeat_flg") && ToInt(bonus["repeat_flg"]) == 1;
                if (days >= nos.Count && !repeat) continue;
                int before = days % nos.Count;
                days++;
                user.LoginBonusDays[id] = days;
                int given = (days - 1) % nos.Count + 1;
                // The day's items go to the present box.
                var day = items.First(i => ToInt(i["login_bonus_id"]) == id && ToInt(i["no"]) == nos[given - 1]);
                foreach (var g in Masters.Rows("m_item_group").Where(g => ToInt(g["item_group_id"]) == ToInt(day["item_group_id"])))
                    HmAddPresent(HomeOf(user), ToInt(g["item_type"]), ToInt(g["item_id"]), ToInt(g["item_count"]), "ログインボーナスです。", today, 30);
                var no = new JsonArray(nos.Take(given).Select(n => (JsonNode)n).ToArray());
                list.Add(new JsonObject
                {
                    ["login_bonus_id"] = id,
                    ["before_no"] = before == 0 ? "" : nos[before - 1].ToString(),
                    ["no"] = no,
                    ["max_count"] = nos.Count,
                });
            }
            return list;
        }
    }
}
