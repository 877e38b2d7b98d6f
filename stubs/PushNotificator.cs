// Stand-in for the push-notification service's plug-in: keeps the tags that the device has sent,
// and logs them.
using System.Collections.Generic;
using UnityEngine;

public static class PushNotificator
{
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    public static void setPushTag(string key, string value)
    {
        Tags[key] = value;
        Debug.Log("Push tag " + key + "=" + value);
    }
}
