using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options drop-down of a squad or line-up card (on "MenuGlobals"): Info opens the player's
/// card modal, Swap starts a line-up swap with the card. Hidden when the screen changes.
/// </summary>
public class PlayerDropDownController : MonoBehaviour
{
    public GameObject dropDown;

    public void ShowDropDown(PlayerCard card)
    {
        dropDown.SetActive(true);
        dropDown.transform.position = card.transform.position;
        SetButton("InfoButton", () => ModalController.Instance().showPlayerModal(card.PlayerData, PlayerModalType.SquadPlayer));
        SetButton("SwapButton", () => Tactics.SelectPlayerCard(card.gameObject));
    }

    void SetButton(string name, UnityEngine.Events.UnityAction action)
    {
        Button button = dropDown.transform.Find(name).GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            HideDropDown();
            action();
        });
    }

    public void HideDropDown()
    {
        if (dropDown != null)
        {
            dropDown.SetActive(false);
        }
    }
}
