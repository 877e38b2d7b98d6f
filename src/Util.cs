using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Util
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    /// <summary>
    /// Reads the Graph's me/apprequests reply, {"data":[{"id":..,"data":..},..]}. A request that
    /// carries no data asks for nothing: AskingFor is empty, never null.
    /// </summary>
    public static List<RequestData> DeserializeRequests(string raw)
    {
        List<RequestData> requests = new List<RequestData>();
        using (JsonDocument doc = JsonDocument.Parse(raw))
        {
            foreach (JsonElement item in doc.RootElement.GetProperty("data").EnumerateArray())
            {
                JsonElement data;
                requests.Add(new RequestData
                {
                    RequestID = item.GetProperty("id").GetString(),
                    AskingFor = item.TryGetProperty("data", out data) ? data.GetString() : string.Empty
                });
            }
        }
        return requests;
    }
}
