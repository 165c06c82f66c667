// Stand-in for the Unity engine: the serialized values of a ScriptableObject kept in an asset bundle (the
// room's RoomAssets tables), read from <Resources>/<asset path>.asset: "field: value" lines as in a prefab
// ("list[0].field: value" paths; "@name" for one art asset and "@a | @b" for an array of art, each a
// blank placeholder named so). Structs on a path are not written back.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    internal static partial class Prefab
    {
        internal static void ReadAsset(Object asset, string path)
        {
            string file = Path.Combine(StandIn.Engine.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar) + ".asset");
            if (!File.Exists(file)) return;
            foreach (var raw in File.ReadAllLines(file))
            {
                var body = raw.Trim();
                int c = body.IndexOf(':');
                if (body.Length == 0 || body.StartsWith("#") || c <= 0) continue;
                string key = body.Substring(0, c).Trim(), value = body.Substring(c + 1).Trim();
                try
                {
                    object target = asset;
                    var parts = key.Split('.');
                    for (int i = 0; i < parts.Length - 1; i++) target = Step(target, parts[i]);
                    var m = FindMember(target.GetType(), parts[parts.Length - 1]);
                    var type = TypeOf(m);
                    var elem = type.IsArray ? type.GetElementType() : null;
                    if (typeof(Object).IsAssignableFrom(type)) Set(target, m, Resources.Load(value.TrimStart('@').Trim(), type));
                    else if (elem != null && typeof(Object).IsAssignableFrom(elem))
                    {
                        var names = value.Split(new[] { " | " }, StringSplitOptions.RemoveEmptyEntries);
                        var arr = Array.CreateInstance(elem, names.Length);
                        for (int i = 0; i < names.Length; i++) ((IList)arr)[i] = Resources.Load(names[i].TrimStart('@').Trim(), elem);
                        Set(target, m, arr);
                    }
                    else Set(target, m, Parse(type, value));
                }
                catch (Exception e) { Debug.LogWarning(file + ": cannot set " + key + ": " + e.Message); }
            }
        }
    }
}
