/*
 * Start deletes every PlayerPrefs entry and loads the GeneratedMenu scene. GLoginRequest posts the
 * fixed cid to a login endpoint and, on success, hands the response to GLoginRequestCallback. That
 * callback reads the customer record from the Data field, stores some of its fields under fixed
 * PlayerPrefs keys and loads GeneratedMenu.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class GhostLogin : MonoBehaviour {
    
    private const int cid = 0;

	void Start () {
        // resetting all data for good now.
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene("GeneratedMenu");
    }

    IEnumerator GLoginRequest()
    {
        Debug.Log("GhostLogin.GLoginRequest()");
        string baseUrl = "https://game2.example/glog.php";
        WWWForm form = new WWWForm();        
        form.AddField("gcid", cid.ToString());

        string token = "YOUR_GHOST_LOGIN_TOKEN";

        // The customer ID and token go in the query string, and the form carries gcid as well.
        UnityWebRequest www = UnityWebRequest.Post(baseUrl + "?gcid=" + cid.ToString() + "&tok=" + token, form);
        yield return www.Send();

        // On a network or HTTP error the coroutine ends without calling the callback, so no
        // preferences change.
        if (www.isNetworkError || www.isHttpError)
        {            
            //failed
        }
        else
        {
            GLoginRequestCallback(www);
        }
    }

    public void GLoginRequestCallback(UnityWebRequest response)
    {
        Debug.Log("###GhostLogin.GLoginRequestCallback() error: " + response.error);
        Debug.Log("###GhostLogin.GLoginRequestCallback() response: " + response.downloadHandler.text);

        JSONNode result = JSON.Parse(response.downloadHandler.text);
        JSONNode customerData = result["Data"];
        // Without a Data field in the response, nothing is stored and no scene is loaded.
        if (customerData != null)
        {
            Debug.Log("###GLoginRequestCallback customerData exists");
            Debug.Log("###GLoginRequestCallback customerData.CustomerID: " + customerData["CustomerID"]);
            Debug.Log("###GLoginRequestCallback customerData.PlatformUserID: " + customerData["PlatformUserID"]);
            Debug.Log("###GLoginRequestCallback customerData.PlatformUserName: " + customerData["PlatformUserName"]);
            Debug.Log("###GLoginRequestCallback customerData.Language: " + customerData["Language"]);
            Debug.Log("###GLoginRequestCallback customerData.Registered: " + customerData["Registered"]);

            // One key is deleted and four are written. PlatformUserID is stored under two
            // different keys.
            PlayerPrefs.DeleteKey("ASDFLKJASFD2321-O1000zk");

            PlayerPrefs.SetString("ASDFLKJASFD2321-L03zk", customerData["PlatformUserID"]);
            PlayerPrefs.SetString("ASDFLKJASFD2321-L04zk", customerData["PlatformUserName"]);
            PlayerPrefs.SetString("ASDFLKJASFD2321-S01zk", customerData["CustomerID"]);
            PlayerPrefs.SetString("ASDFLKJASFD2321-O2000zk", customerData["PlatformUserID"]);

            Debug.Log("Logged in as customer: " + PlayerPrefs.GetString("ASDFLKJASFD2321-S01zk"));
            UnityEngine.SceneManagement.SceneManager.LoadScene("GeneratedMenu");
        }
    }
}
