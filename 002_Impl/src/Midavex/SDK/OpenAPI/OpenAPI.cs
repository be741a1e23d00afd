/*
 * Posts in-game messages, with or without an item, to the open API "/sendMessage" endpoint of the
 * configured base URL, blocking until the response arrives. Every request carries headers with the
 * app ID, app secret, current player ID and access token. The "ToMe" variants send to the current
 * player's own ID.
 */
namespace Midavex.SDK.OpenAPI
{
    using Midavex.Base;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;

#pragma warning disable

    internal static class OpenAPI
    {
        /// <summary>
        /// Requires KGLocalPlayer.currentPlayer to be set, since its playerId is read with no null
        /// check. The header named zat carries KGSession.accessToken.
        /// </summary>
        private static Dictionary<string, string> DefaultHeaders()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("appId", KGApplication.configuration.appId);
            headers.Add("appSecret", KGApplication.configuration.appSecret);
            headers.Add("playerId", KGLocalPlayer.currentPlayer.playerId);
            headers.Add("zat", KGSession.accessToken);
            return headers;
        }

        public static void SendMessage(string receiverId, string messageBoxId, string title, string body)
        {
            string url = KGApplication.configuration.openAPIUrl + "/sendMessage";

            // The body looks like {"receiverId":..., "message":{"messageBoxId","title","body"},
            // "items":[]}. A plain message sends an empty items array.
            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                {"receiverId", receiverId },
                {"message", new Dictionary<string, object> {
                    { "messageBoxId", messageBoxId },
                    { "title", title },
                    { "body", body }
                }},
                {"items", new List<Dictionary<string, object>>() }
            };

            string json = KGJson.ObjectToJson(dict);
            // Passing post data makes WWW send a POST with these headers.
            WWW www = new WWW(url, Encoding.UTF8.GetBytes(json), DefaultHeaders());
            // Spins on the calling thread until the request finishes, so this method returns only
            // after the server answers or the request fails.
            while (!www.isDone) { }

            // Failures are logged only. No result or error is returned to the caller.
            if (www.error != null)
                KGDebug.Error(www.error);
            else
                KGDebug.Verbose(www.text);
        }

        public static void SendMessageToMe(string messageBoxId, string title, string body)
        {
            SendMessage(KGLocalPlayer.currentPlayer.playerId, messageBoxId, title, body);
        }

        /// <summary>
        /// Uses the same endpoint and body as SendMessage, but items holds one entry. For example,
        /// itemCode "gem" with quantity 10 sends [{"itemCode":"gem","quantity":10}].
        /// </summary>
        public static void SendItem(string receiverId, string messageBoxId, string title, string body, string itemCode, long quantity)
        {
            string url = KGApplication.configuration.openAPIUrl + "/sendMessage";

            Dictionary<string, object> dict = new Dictionary<string, object>
            {
                {"receiverId", receiverId },
                {"message", new Dictionary<string, object> {
                    { "messageBoxId", messageBoxId },
                    { "title", title },
                    { "body", body }
                }},
                {"items", new List<Dictionary<string, object>>() {
                    {
                        new Dictionary<string, object>()
                        {
                            { "itemCode", itemCode },
                            { "quantity", quantity }
                        }
                    }
                } }
            };

            string json = KGJson.ObjectToJson(dict);
            WWW www = new WWW(url, Encoding.UTF8.GetBytes(json), DefaultHeaders());
            // Blocks in the same way as SendMessage until the request completes.
            while (!www.isDone) { }

            if (www.error != null)
                KGDebug.Error(www.error);
            else
                KGDebug.Verbose(www.text);
        }

        public static void SendItemToMe(string messageBoxId, string title, string body, string itemCode, long quantity)
        {
            // Sends the item to the current player, which must be set, since its playerId is read
            // directly.
            SendItem(KGLocalPlayer.currentPlayer.playerId, messageBoxId, title, body, itemCode, quantity);
        }
    }
}
