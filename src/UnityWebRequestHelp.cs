/*
 * Wraps one UnityWebRequest as a coroutine. A MonoBehaviour's StartCoroutine runs it, the yield
 * hands the engine the send operation to wait on, and the using block disposes the request after
 * the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public static class UnityWebRequestHelp
{
    /// <summary>
    /// Sends the request and waits for it; callBack gets (true, response text) or (false, the error).
    /// </summary>
    public static IEnumerator WebRequest(string url, UploadHandlerRaw uploadHandler, Dictionary<string, string> headers, Action<bool, string> callBack, string method)
    {
        using (UnityWebRequest request = new UnityWebRequest(url, method))
        {
            request.uploadHandler = uploadHandler;
            request.downloadHandler = new DownloadHandlerBuffer();
            // headers must not be null, since foreach over null throws.
            foreach (var header in headers)
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
            yield return request.SendWebRequest();

            if (string.IsNullOrEmpty(request.error))
            {
                callBack?.Invoke(true, request.downloadHandler.text);
            }
            else
            {
                // On failure the callback gets the error text, never the response body.
                callBack?.Invoke(false, request.error);
            }
        }
    }
}
