using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public delegate void AjaxRequestWWWCallback(UnityWebRequest response);

/// <summary>
/// Posts a form to the game server ("postaction" names the request) and hands the finished
/// request to the callback. It is added to a GameObject for one request and removes itself when
/// done. The server's address is the GAME_SERVER_URL setting, this machine's server by default.
/// The session that the server starts at login comes as a cookie; it is kept in PlayerPrefs,
/// where SocketClient reads it too, and sent with every request.
/// </summary>
public class AjaxRequest : MonoBehaviour
{
    public static string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8580/";

    private const string SESSION_KEY = "ASDFLKJASFD2321-O1000zk";

    public void Post(Dictionary<string, string> form, AjaxRequestWWWCallback callback)
    {
        StartCoroutine(PostForm(new Dictionary<string, string>(form), callback));
    }

    private IEnumerator PostForm(Dictionary<string, string> form, AjaxRequestWWWCallback callback)
    {
        if (PlayerPrefs.HasKey(SESSION_KEY))
        {
            form["session"] = PlayerPrefs.GetString(SESSION_KEY);
        }
        UnityWebRequest request = UnityWebRequest.Post(serverUrl, form);
        yield return request.SendWebRequest();

        string cookie = request.GetResponseHeader("Set-Cookie");
        if (cookie != null && cookie.StartsWith("session="))
        {
            PlayerPrefs.SetString(SESSION_KEY, cookie.Substring("session=".Length).Split(';')[0]);
        }
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log("AjaxRequest " + form["postaction"] + " failed: " + request.error);
        }
        callback(request);
        Destroy(this);
    }
}
