// Stand-in for Fabric's Twitter Kit (Fabric.Twitter): no sign-in service here. LogIn succeeds at
// once with a local user (id and tokens made from the app's data folder) and the session is kept
// in PlayerPrefs until LogOut, as the kit keeps it on the device.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Fabric.Twitter
{
    public partial class TwitterAuthToken
    {
        public string token;
        public string secret;
    }

    public partial class TwitterSession
    {
        public long id;
        public string userName;
        public TwitterAuthToken authToken;
    }

    public partial class ApiError
    {
        public int code;
        public string message;
    }

    public static partial class Twitter
    {
        const string PrefsKey = "Fabric.Twitter.Session";
        static TwitterSession session;
        static bool loaded;

        public static TwitterSession Session
        {
            get
            {
                if (!loaded)
                {
                    loaded = true;
                    string[] parts = PlayerPrefs.GetString(PrefsKey, string.Empty).Split('\n');
                    if (parts.Length == 4)
                        session = new TwitterSession { id = long.Parse(parts[0]), userName = parts[1], authToken = new TwitterAuthToken { token = parts[2], secret = parts[3] } };
                }
                return session;
            }
        }

        public static void LogIn(Action<TwitterSession> success, Action<ApiError> failure)
        {
            string seed = Application.persistentDataPath;
            long id = BitConverter.ToInt64(Hash("id:" + seed), 0) & long.MaxValue;
            session = new TwitterSession
            {
                id = id,
                userName = "local_user_" + (id % 100000),
                authToken = new TwitterAuthToken { token = Hex(Hash("token:" + seed)), secret = Hex(Hash("secret:" + seed)) },
            };
            loaded = true;
            PlayerPrefs.SetString(PrefsKey, string.Join("\n", new[] { session.id.ToString(), session.userName, session.authToken.token, session.authToken.secret }));
            PlayerPrefs.Save();
            Debug.Log("[Twitter] logged in as " + session.userName);
            if (success != null) success(session);
        }

        public static void LogOut()
        {
            session = null;
            loaded = true;
            PlayerPrefs.DeleteKey(PrefsKey);
            PlayerPrefs.Save();
        }

        static byte[] Hash(string text)
        {
            using (var sha = SHA256.Create()) return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
        }

        static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
