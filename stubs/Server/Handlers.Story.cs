// Stand-in for the game's server: the story API (episode start with its scene script, result with
// read status and newly released episodes, event episode opening). Read status lives in the user's
// user_story_*_episode rows: no row = the master default (open when release_condition is empty),
// 1 unread, 2 started, 3 read to the end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class GameServer
    {
        public const int EPISODE_NOT_OPEN = 0, EPISODE_UNREAD = 1, EPISODE_READED = 2, EPISODE_CLEARD = 3;

        // One kind of episode: its master table, user table, id column and release_condition key.
        sealed class EpisodeKind
        {
            public string Master, UserTable, OldTable, IdColumn, ConditionKey, NoticeKey;
        }

        static readonly EpisodeKind MainEpisode = new EpisodeKind { Master = "m_story_main_episode", UserTable = "user_story_main_episode", OldTable = "user_episode", IdColumn = "main_episode_id", ConditionKey = "main_episode", NoticeKey = "main_episode_ids" };
        static readonly EpisodeKind CharaEpisode = new EpisodeKind { Master = "m_story_chara_episode", UserTable = "user_story_chara_episode", OldTable = "user_chara_episode", IdColumn = "chara_episode_id", ConditionKey = "chara_episode", NoticeKey = "chara_episode_ids" };
        static readonly EpisodeKind EventEpisode = new EpisodeKind { Master = "m_story_event_episode", UserTable = "user_story_event_episode", OldTable = "user_event_episode", IdColumn = "event_episode_id", ConditionKey = "event_episode", NoticeKey = "event_episode_ids" };

        void RegisterStoryHandlers()
        {
            Handlers["episode/start/index"] = r => EpisodeStart(r, MainEpisode, ToInt(r.Action["main_episode_id"] ?? r.Action["story_id"]));
            Handlers["episode/chara/start/index"] = r => EpisodeStart(r, CharaEpisode, ToInt(r.Action["chara_episode_id"]));
            Handlers["episode/event/start/index"] = r => EpisodeStart(r, EventEpisode, ToInt(r.Action["event_episode_id"]));
            Handlers["episode/result/index"] = r => EpisodeResult(r, MainEpisode, ToInt(r.Action["main_episode_id"] ?? r.Action["story_id"]));
            Handlers["episode/chara/result/index"] = r => EpisodeResult(r, CharaEpisode, ToInt(r.Action["chara_episode_id"]));
            Handlers["episode/event/result/index"] = r => EpisodeResult(r, EventEpisode, ToInt(r.Action["event_episode_id"]));
            Handlers["episode/event/open/index"] = EventEpisodeOpen;
        }

        Dictionary<string, JsonNode> EpisodeMaster(EpisodeKind kind, int id)
        {
            return Masters.Rows(kind.Master).FirstOrDefault(m => ToInt(m[kind.IdColumn]) == id);
        }

        static JsonObject EpisodeRow(UserState user, EpisodeKind kind, int id)
        {
            // The client asks for each episode table under its old name too (user_episode,
            // user_chara_episode, user_event_episode; ServerAccess.debugOldTableName) and reads both
            // into the same data, the old one last: both names hold the same rows.
            user.Tables[kind.OldTable] = user.Table(kind.UserTable);
            return user.Table(kind.UserTable).FirstOrDefault(row => ToInt(row[kind.IdColumn]) == id);
        }

        // The read status of an episode for a user: its row, or the master default. "NO_CONDITION"
        // is not empty, so such an episode stays not open (the client leaves it out of its lists
        // unless it has a row) until something grants it, as the room's bar story does.
        public int EpisodeStatus(UserState user, string userTable, int id)
        {
            var kind = new[] { MainEpisode, CharaEpisode, EventEpisode }.First(k => k.UserTable == userTable);
            var row = EpisodeRow(user, kind, id);
            if (row != null) return ToInt(row["status"]);
            var mst = EpisodeMaster(kind, id);
            return mst != null && string.IsNullOrEmpty((string)mst["release_condition"]) ? EPISODE_UNREAD : EPISODE_NOT_OPEN;
        }

        // Sets the status of an episode, making its row (with the columns the client reads) if needed.
        void SetEpisodeStatus(UserState user, EpisodeKind kind, int id, int status)
        {
            var row = EpisodeRow(user, kind, id);
            if (row == null)
            {
                row = new JsonObject { ["id"] = user.NextUniqueId++, ["user_id"] = user.UserId, [kind.IdColumn] = id };
                if (kind == MainEpisode)
                {
                    int chapterId = ToInt(EpisodeMaster(kind, id)["chapter_id"]);
                    var chapter = Masters.Rows("m_story_main_chapter").FirstOrDefault(c => ToInt(c["chapter_id"]) == chapterId);
                    row["chapter_id"] = chapterId;
                    row["part_id"] = chapter != null ? ToInt(chapter["part_id"]) : 0;
                }
                if (kind == EventEpisode) row["event_id"] = ToInt(EpisodeMaster(kind, id)["event_id"]);
                user.Table(kind.UserTable).Add(row);
            }
            row["status"] = status;
        }

        ApiReply EpisodeStart(ApiRequest r, EpisodeKind kind, int id)
        {
            var mst = EpisodeMaster(kind, id);
            if (mst == null) return ApiReply.Error(STATUS_WARNING, "エピソードがありません。");
            int status = EpisodeStatus(r.User, kind.UserTable, id);
            if (status == EPISODE_NOT_OPEN) return ApiReply.Error(STATUS_WARNING, "このエピソードはまだ解放されていません。");
            if (status < EPISODE_READED) SetEpisodeStatus(r.User, kind, id, EPISODE_READED);
            var reply = new ApiReply();
            reply.Action["story_scene"] = StoryScene(kind, mst);
            return reply;
        }

        // Reading to the end marks the episode read and opens the episodes whose release_condition
        // names it; those are listed in common.notice.released_episode.
        ApiReply EpisodeResult(ApiRequest r, EpisodeKind kind, int id)
        {
            if (EpisodeMaster(kind, id) == null) return ApiReply.Error(STATUS_WARNING, "エピソードがありません。");
            if (EpisodeStatus(r.User, kind.UserTable, id) == EPISODE_NOT_OPEN) return ApiReply.Error(STATUS_WARNING, "このエピソードはまだ解放されていません。");
            SetEpisodeStatus(r.User, kind, id, EPISODE_CLEARD);
            var released = new JsonObject();
            foreach (var k in new[] { MainEpisode, CharaEpisode, EventEpisode })
            {
                var ids = new JsonArray();
                foreach (var m in Masters.Rows(k.Master))
                {
                    int other = ToInt(m[k.IdColumn]);
                    if (EpisodeStatus(r.User, k.UserTable, other) != EPISODE_NOT_OPEN) continue;
                    if (ReleasedBy((string)m["release_condition"], kind.ConditionKey, id))
                    {
                        SetEpisodeStatus(r.User, k, other, EPISODE_UNREAD);
                        ids.Add(other);
                    }
                }
                if (ids.Count > 0) released[k.NoticeKey] = ids;
            }
            var reply = new ApiReply();
            // The client pops these up from common.notice.
            if (released.Count > 0) reply.Notice = new JsonObject { ["released_episode"] = released };
            return reply;
        }

        // release_condition is JSON such as {"main_episode":101001}, {"chara_episode":{"episode":1001}}
        // or {"event_episode":10001}.
        static bool ReleasedBy(string condition, string key, int id)
        {
            if (string.IsNullOrEmpty(condition) || !condition.TrimStart().StartsWith("{", StringComparison.Ordinal)) return false;
            var node = JsonNode.Parse(condition) as JsonObject;
            var value = node?[key];
            if (value is JsonObject nested) value = nested["episode"];
            return value != null && ToInt(value) == id;
        }

        ApiReply EventEpisodeOpen(ApiRequest r)
        {
            int id = ToInt(r.Action["event_episode_id"]);
            if (EpisodeMaster(EventEpisode, id) == null) return ApiReply.Error(STATUS_WARNING, "エピソードがありません。");
            if (EpisodeStatus(r.User, EventEpisode.UserTable, id) == EPISODE_NOT_OPEN) SetEpisodeStatus(r.User, EventEpisode, id, EPISODE_UNREAD);
            return new ApiReply();
        }

        // action.story_scene: the episode's scene script, keyed by sequence number in order, each
        // entry in the columns MstEpisodeSceneData reads.
        JsonObject StoryScene(EpisodeKind kind, Dictionary<string, JsonNode> mst)
        {
            string name = (string)mst["story_name"];
            int charaId = kind == CharaEpisode ? ToInt(mst["chara_id"]) : 1;
            var chara = Masters.Rows("m_chara").FirstOrDefault(c => ToInt(c["chara_id"]) == charaId);
            string charaName = chara != null ? (string)chara["chara_name"] : "バーテンダー";
            // command, parameter, speed, input_wait_state, plate_type (1 heroine, 2 chara, 3 mob), speaker, message
            var script = new List<(string cmd, string param, double speed, int wait, int plate, string actor, string msg)>
            {
                ("bgm", "bgmName=bgm_story mode=1", -1, 1, 0, null, null),
                ("fade_color_front_start", "color=#000000 alpha=1", 0.2, 1, 0, null, null),
                ("", null, -1, 0, 0, null, "――" + name),
                ("fade_color_front_end", null, 0.5, 1, 0, null, null),
                ("", null, -1, 0, 1, "主人公", "ここが、噂のバー……？"),
                ("", null, -1, 0, 2, charaName, "いらっしゃいませ、◆◆さん。"),
                ("wait", "time=0.5", -1, 0, 0, null, null),
                ("", null, -1, 0, 3, "常連客", "今夜は良い夜になりそうだ。"),
                ("fade_color_back_start", "color=#232323 alpha=0.6", 0.3, 1, 0, null, null),
                ("", null, -1, 0, 2, charaName, "今夜は少し冷えますね。"),
                ("fade_color_back_end", null, 0.3, 1, 0, null, null),
                ("", null, -1, 0, 2, charaName, "またのお越しをお待ちしております。"),
            };
            // The tutorial's episode asks for the user's name before it is first spoken (the command
            // does nothing outside the tutorial).
            if (kind == MainEpisode && IsTutorialEpisode(ToInt(mst[kind.IdColumn])))
                script.Insert(5, ("input_user_name", null, -1, 1, 0, null, null));
            var scenes = new JsonObject();
            int seq = 0;
            long baseId = ToInt(mst[kind.IdColumn]) * 100L;
            foreach (var s in script)
            {
                seq++;
                scenes[seq.ToString()] = new JsonObject
                {
                    ["id"] = baseId + seq, ["sequence_no"] = seq, ["input_wait_state"] = s.wait,
                    ["command_name"] = s.cmd, ["parameter"] = s.param ?? "", ["speed"] = s.speed, ["image_name"] = "",
                    ["from_pos"] = 0, ["to_pos"] = 0, ["position_type"] = 0, ["plate_type"] = s.plate,
                    ["chara_actor_name"] = s.actor ?? "", ["chara_id"] = s.plate == 2 ? charaId : -1,
                    ["chara_actor_id"] = 0, ["chara_actor_pose_id"] = 0, ["face_type"] = 0,
                    ["message"] = s.msg ?? "", ["voice_type"] = 0, ["voice_file_name"] = "", ["voice_name"] = "",
                };
            }
            return scenes;
        }
    }
}
