using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The data-pack list (Modals/DatapackSelectModal3): a row for each pack that "getdatapacks"
/// lists; a row's tap chooses its pack with "setdatapack", whose reply holds the club's pack fields
/// as the initial data does, for GameManager.setPlayerDataPack. The DataPackPaidEditPanel's button
/// buys an edit slot (GameManager.buyDataPackSlot).
/// </summary>
public class DataPackSelectController : MonoBehaviour
{
    void Start()
    {
        transform.Find("BottomPanel/DataPackPaidEditPanel/BuyButton").GetComponent<Button>().onClick.AddListener(() => GameManager.Instance().buyDataPackSlot());
        Post(new Dictionary<string, string>() { { "postaction", "getdatapacks" } }, DrawDataPacks);
    }

    void Post(Dictionary<string, string> parameters, AjaxRequestWWWCallback callback)
    {
        gameObject.AddComponent<AjaxRequest>().Post(parameters, callback);
    }

    void DrawDataPacks(UnityWebRequest response)
    {
        GameData[] packs = JsonUtility.FromJson<DataPackList>(response.downloadHandler.text).dataPacks;
        Transform template = transform.Find("BottomPanel/ScrollView/DataPackPanel/DataPackRow");
        for (int i = 0; i < packs.Length; i++)
        {
            string dataPackID = packs[i].dataPackID.ToString();
            GameObject row = Instantiate(template.gameObject, template.parent, false);
            row.name = "DataPackRow" + i;
            row.SetActive(true);
            row.transform.Find("Text").GetComponent<Text>().text = packs[i].dataPackName;
            row.GetComponent<Button>().onClick.AddListener(() => {
                Post(new Dictionary<string, string>() { { "postaction", "setdatapack" }, { "datapackid", dataPackID } }, SetDataPack);
            });
        }
    }

    void SetDataPack(UnityWebRequest response)
    {
        GameData pack = JsonUtility.FromJson<GameData>(response.downloadHandler.text);
        GameManager.Instance().setPlayerDataPack(pack.dataPackData, pack.dataPackID, pack.dataPackName, pack.dataPackVote, pack.dataPackRating, pack.dataPackChanged, pack.numPackEditSlots);
        ModalController.Instance().closeAllModals();
    }
}
