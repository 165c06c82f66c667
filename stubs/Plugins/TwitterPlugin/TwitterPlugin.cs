// Stand-in for the Twitter REST posting plugin (namespace TwitterPlugin: API, AccessTokenResponse):
// no network service here. A post with a session succeeds on the next frame and answers the tweet's
// id, computed from the account, the text and the image.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace TwitterPlugin
{
    public partial class AccessTokenResponse
    {
        public string Token;
        public string TokenSecret;
        public string UserId;
        public string ScreenName;
    }

    public static partial class API
    {
        public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse response, Action<bool, string> callback)
        {
            return Post(text, null, response, callback);
        }

        public static IEnumerator PostTweetWithImage(string text, string consumerKey, string consumerSecret, AccessTokenResponse response, Action<bool, string> callback, byte[] media)
        {
            return Post(text, media, response, callback);
        }

        static IEnumerator Post(string text, byte[] media, AccessTokenResponse response, Action<bool, string> callback)
        {
            yield return null;
            if (response == null || string.IsNullOrEmpty(response.Token) || string.IsNullOrEmpty(text))
            {
                if (callback != null) callback(false, "not logged in or empty tweet");
                yield break;
            }
            string id;
            using (var sha = SHA256.Create())
            {
                byte[] head = Encoding.UTF8.GetBytes(response.UserId + "\n" + text);
                sha.TransformBlock(head, 0, head.Length, null, 0);
                sha.TransformFinalBlock(media ?? new byte[0], 0, media == null ? 0 : media.Length);
                id = (BitConverter.ToUInt64(sha.Hash, 0) % 1000000000000000000UL).ToString();
            }
            Debug.Log("[Twitter] @" + response.ScreenName + " posted " + id + ": " + text);
            if (callback != null) callback(true, id);
        }
    }
}
