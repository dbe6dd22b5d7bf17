using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The list of the player's Facebook friends who play: one row per friend from
/// {"Name", "CustomerID"}, whose button opens that club's profile.
/// </summary>
public class FacebookFriendModal : MonoBehaviour
{
    private Transform rows;
    private GameObject rowTemplate;

    public void Init()
    {
        rows = transform.Find("BottomPanel/ScrollView/FriendsPanel");
        rowTemplate = rows.Find("FriendRow").gameObject;
        rowTemplate.SetActive(false);
    }

    public void AddRow(string json)
    {
        JSONNode friend = JSON.Parse(json);
        GameObject row = Instantiate(rowTemplate, rows, false);
        row.SetActive(true);
        row.transform.Find("NameText").GetComponent<Text>().text = friend["Name"];
        int customerID = friend["CustomerID"].AsInt;
        row.GetComponent<Button>().onClick.AddListener(() => ModalController.Instance().ProfileHandler(customerID));
    }
}
