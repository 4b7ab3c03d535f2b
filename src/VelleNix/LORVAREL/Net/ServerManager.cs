/*
 * Sends a POST to a Parse-style cloud function on serverUrl and passes the JSON-decoded reply to a
 * callback. GetInitData builds the URL and the app-id header and returns Post's iterator. Nothing
 * is sent until the caller runs that iterator as a coroutine.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace VelleNix.LORVAREL.Net
{
    public static class ServerManager
    {
        // The game server; a host may point it elsewhere.
        public static string serverUrl = "https://game-server.example";

        private const string parseAppId = "YOUR_PARSE_APP_ID";

        public static IEnumerator GetInitData(Action<InitResponesData> onSucc)
        {
            return Post<InitResponesData>(serverUrl + "/" + parseAppId + "/parse/functions/GetInitData",new Header[]{
                    new Header("X-Parse-Application-Id",parseAppId),
                }, null, onSucc);
        }

        private static IEnumerator Post<T>(string url, Header[] headers,string postData,Action<T> onSucc)
        {
            using (var request = UnityWebRequest.Post(url, postData))
            {
                foreach (var h in headers)
                {
                    request.SetRequestHeader(h.key, h.value);
                }

                request.downloadHandler = new DownloadHandlerBuffer();
                yield return request.SendWebRequest();

                // Failures are logged and still reported through onSucc with default(T), which is
                // null for reference types, so callers must check for it.
                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.Log(request.error);
                    onSucc(default(T));
                }
                else
                {
                    // The using block disposes the request after onSucc returns.
                    var result = JsonConvert.DeserializeObject<T>(request.downloadHandler.text);
                    onSucc(result);
                }
            }
        }
    }
}
