// Stand-in for the Facebook SDK for Unity (no registry serves it): the members that the game
// calls. Its user and Graph are FacebookStandIn's; callbacks run at once, before the call returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    /// <summary>
    /// The SDK's HttpMethod also has DELETE; this stub offers only GET and POST.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST
    }

    /// <summary>
    /// The SDK's IResult also carries the parsed ResultDictionary; here callers get only the raw
    /// JSON text.
    /// </summary>
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IShareResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface ILoginResult : IResult { }

    class Result : IShareResult, IGraphResult, ILoginResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }

        public static Result Json(object value)
        {
            return new Result { RawResult = JsonSerializer.Serialize(value) };
        }

        public static Result UserCancelled()
        {
            return new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
        }

        public static Result Failure(string message)
        {
            return new Result { Error = message, RawResult = JsonSerializer.Serialize(new { error = new { message } }) };
        }
    }

    public class AccessToken
    {
        /// <summary>
        /// This token has no expiry, unlike the SDK's, so it stays valid until LogOut.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class Utilities
    {
        public static string ToCommaSeparateList(IEnumerable<string> list)
        {
            return string.Join(",", list);
        }
    }

    public static class FB
    {
        static HideUnityDelegate onHideUnity;

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            FB.onHideUnity = onHideUnity;
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        /// <summary>The user grants what is asked: a new token, with the earlier grants and these.</summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!ShowDialog())
            {
                callback(Result.UserCancelled());
                return;
            }
            IEnumerable<string> earlier = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : Enumerable.Empty<string>();
            // Every permission asked is granted, read or publish alike; with the SDK the user may
            // decline some, and the token lists only those granted.
            AccessToken.CurrentAccessToken = new AccessToken
            {
                UserId = FacebookStandIn.UserId,
                TokenString = Guid.NewGuid().ToString("N"),
                Permissions = earlier.Union(permissions).ToList()
            };
            callback(Result.Json(new
            {
                user_id = AccessToken.CurrentAccessToken.UserId,
                access_token = AccessToken.CurrentAccessToken.TokenString,
                permissions = AccessToken.CurrentAccessToken.Permissions
            }));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            if (!ShowDialog())
            {
                callback(Result.UserCancelled());
                return;
            }
            FacebookStandIn.Shares.Add(new FacebookStandIn.Share(contentURL, contentTitle, contentDescription, photoURL));
            callback(Result.Json(new { postId = FacebookStandIn.NewId() }));
        }

        // The dialog covers the game while it is open; false when the user cancels it.
        static bool ShowDialog()
        {
            onHideUnity?.Invoke(false);
            FacebookStandIn.RaiseDialogOpened();
            bool cancelled = FacebookStandIn.CancelNextDialog;
            FacebookStandIn.CancelNextDialog = false;
            onHideUnity?.Invoke(true);
            return !cancelled;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            callback(FacebookStandIn.Graph(query, method, new Dictionary<string, string>(), null));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, string> formData)
        {
            callback(FacebookStandIn.Graph(query, method, formData, null));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            callback(FacebookStandIn.Graph(query, method, formData.fields, formData.binaryData));
        }
    }
}
