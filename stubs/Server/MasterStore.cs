// Stand-in for the game's server and CDN: the master tables (DummyData/<table>.json, in the
// {cols, rows, pks} shape DataPack reads) and the downloadable resource files (DummyData/resource/),
// with the two admin tables the game checks them against computed from those files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed class MasterStore
    {
        public const string VERSION_TABLE = "admin_table_management";
        public const string RESOURCE_TABLE = "admin_resource_dev";
        // The top folder of a resource path and its DEFINE_APP.FILE.RESOURCE_TYPE value.
        static readonly Dictionary<string, int> RESOURCE_TYPES = new Dictionary<string, int>
        {
            { "db", 10 }, { "image", 20 }, { "asset", 30 }, { "atlas_zip", 40 }, { "cri_cpk", 50 }, { "cri_acf", 51 },
            { "cri_acb", 52 }, { "cri_usm", 53 }, { "music_json", 60 }, { "music_clip", 70 },
        };

        readonly string masterDir;
        readonly string resourceDir;

        public MasterStore(string dataDir)
        {
            masterDir = Path.Combine(dataDir, "DummyData");
            resourceDir = Path.Combine(masterDir, "resource");
        }

        // Table names served, from the files present (the admin tables are computed, not read).
        public IEnumerable<string> TableNames
        {
            get
            {
                if (!Directory.Exists(masterDir)) return Enumerable.Empty<string>();
                return Directory.GetFiles(masterDir, "*.json").Select(Path.GetFileNameWithoutExtension)
                    .Where(n => !n.StartsWith("admin_", StringComparison.Ordinal)).OrderBy(n => n, StringComparer.Ordinal);
            }
        }

        public byte[] GetTable(string tableName)
        {
            if (string.IsNullOrEmpty(tableName) || tableName.IndexOfAny(new[] { '/', '\\', '.' }) >= 0) return null;
            if (tableName == VERSION_TABLE) return Encoding.UTF8.GetBytes(TableManagement().ToJsonString());
            if (tableName == RESOURCE_TABLE) return Encoding.UTF8.GetBytes(ResourceTable().ToJsonString());
            string file = Path.Combine(masterDir, tableName + ".json");
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        // Rows of a master table as column-name maps (for the server's own use of master data).
        public List<Dictionary<string, JsonNode>> Rows(string tableName)
        {
            var list = new List<Dictionary<string, JsonNode>>();
            byte[] bytes = GetTable(tableName);
            if (bytes == null) return list;
            var table = JsonNode.Parse(bytes) as JsonObject;
            var cols = (table?["cols"] as JsonArray)?.Select(c => (string)c).ToArray();
            var rows = table?["rows"] as JsonArray;
            if (cols == null || rows == null) return list;
            foreach (var row in rows.OfType<JsonArray>())
            {
                var map = new Dictionary<string, JsonNode>();
                for (int i = 0; i < cols.Length && i < row.Count; i++) map[cols[i]] = row[i];
                list.Add(map);
            }
            return list;
        }

        public byte[] GetResource(string relPath)
        {
            string full = Path.GetFullPath(Path.Combine(resourceDir, relPath));
            if (!full.StartsWith(Path.GetFullPath(resourceDir) + Path.DirectorySeparatorChar, StringComparison.Ordinal)) return null;
            return File.Exists(full) ? File.ReadAllBytes(full) : null;
        }

        // admin_table_management: one row per table; its revision follows the table file's content.
        public JsonObject TableManagement()
        {
            var rows = new JsonArray();
            foreach (string name in TableNames)
                rows.Add(new JsonArray(name, Revision(File.ReadAllBytes(Path.Combine(masterDir, name + ".json"))), 1, "2020-01-01 00:00:00"));
            return new JsonObject
            {
                ["cols"] = new JsonArray("table_name", "revision", "front_need_flg", "txt_create_date"),
                ["rows"] = rows,
                ["pks"] = new JsonArray("table_name"),
            };
        }

        // admin_resource_dev: one row per file under resource/, md5 of the file as served (unencrypted).
        public JsonObject ResourceTable()
        {
            var rows = new JsonArray();
            foreach (string rel in ResourceFiles())
            {
                string top = rel.Split('/')[0];
                int type;
                if (!RESOURCE_TYPES.TryGetValue(top, out type)) continue;
                string md5 = Md5(File.ReadAllBytes(Path.Combine(resourceDir, rel)));
                rows.Add(new JsonArray(rel, type, md5, md5, 0, 0, 0, 0));
            }
            return new JsonObject
            {
                ["cols"] = new JsonArray("file_name", "resource_type", "md5_value", "md5_value_local", "dl_point", "dl_must_flg", "os_type", "front_remove_flg"),
                ["rows"] = rows,
                ["pks"] = new JsonArray("file_name"),
            };
        }

        public int MasterVersion
        {
            get { return Revision(Encoding.UTF8.GetBytes(string.Join("\n", TableNames.Select(n => n + ":" + Revision(File.ReadAllBytes(Path.Combine(masterDir, n + ".json"))))))); }
        }

        public int ResourceVersion
        {
            get { return Revision(Encoding.UTF8.GetBytes(string.Join("\n", ResourceFiles().Select(r => r + ":" + Md5(File.ReadAllBytes(Path.Combine(resourceDir, r))))))); }
        }

        IEnumerable<string> ResourceFiles()
        {
            if (!Directory.Exists(resourceDir)) return Enumerable.Empty<string>();
            return Directory.GetFiles(resourceDir, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(resourceDir, f).Replace('\\', '/')).OrderBy(r => r, StringComparer.Ordinal);
        }

        public static string Md5(byte[] bytes)
        {
            return Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
        }

        // A positive revision number from content (1..999999999).
        static int Revision(byte[] bytes)
        {
            byte[] h = MD5.HashData(bytes);
            return (int)(BitConverter.ToUInt32(h, 0) % 999999999u) + 1;
        }
    }
}
