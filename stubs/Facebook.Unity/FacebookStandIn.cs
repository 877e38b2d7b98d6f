// Stand-in for the Facebook service behind the SDK: its user and a small Graph of that user,
// in memory, which a run or a test fills and reads. No network is reached.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FacebookStandIn
    {
        public record Share(Uri ContentURL, string Title, string Description, Uri PhotoURL);
        public record Photo(byte[] Image, string Message);

        public static string UserId = "100001";
        /// <summary>The switch: the user cancels the next dialog.</summary>
        public static bool CancelNextDialog;
        public static event Action DialogOpened;

        public static readonly List<Share> Shares = new List<Share>();
        public static readonly List<string> FeedLinks = new List<string>();
        public static readonly List<Photo> Photos = new List<Photo>();
        public static readonly List<string> Likes = new List<string>();
        static readonly List<KeyValuePair<string, string>> requests = new List<KeyValuePair<string, string>>();
        static int lastId;

        /// <summary>A friend's app request to the user, with its data (null for none); returns its id.</summary>
        public static string SendRequest(string data)
        {
            string id = NewId();
            requests.Add(new KeyValuePair<string, string>(id, data));
            return id;
        }

        public static void Reset()
        {
            CancelNextDialog = false;
            DialogOpened = null;
            Shares.Clear();
            FeedLinks.Clear();
            Photos.Clear();
            Likes.Clear();
            requests.Clear();
        }

        internal static string NewId()
        {
            return (++lastId) + "_" + UserId;
        }

        internal static void RaiseDialogOpened()
        {
            DialogOpened?.Invoke();
        }

        internal static Result Graph(string query, HttpMethod method, Dictionary<string, string> fields, Dictionary<string, byte[]> files)
        {
            // Only the Graph paths the game uses are answered, and any other request fails with an
            // error result; the login check comes first, so even these paths fail while logged
            // out.
            if (!FB.IsLoggedIn)
            {
                return Result.Failure("An active access token must be used to query information about the current user.");
            }
            string path = query.TrimStart('/').Split('?')[0];
            string[] parts = path.Split('/');
            if (method == HttpMethod.GET && path == "me/apprequests")
            {
                return Result.Json(new { data = requests.Select(r => r.Value == null ? (object)new { id = r.Key } : new { id = r.Key, data = r.Value }) });
            }
            if (method == HttpMethod.POST && path == "me/feed" && fields.ContainsKey("link"))
            {
                FeedLinks.Add(fields["link"]);
            }
            else if (method == HttpMethod.POST && path == "me/photos" && files != null && files.ContainsKey("image"))
            {
                string message;
                fields.TryGetValue("message", out message);
                Photos.Add(new Photo(files["image"], message));
            }
            else if (method == HttpMethod.POST && parts.Length == 2 && parts[0] != string.Empty && parts[1] == "likes")
            {
                Likes.Add(parts[0]);
            }
            else
            {
                return Result.Failure("Unsupported " + method + " request: " + query);
            }
            return Result.Json(new { id = NewId() });
        }
    }
}
