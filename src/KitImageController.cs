using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The club kits (on "MenuGlobals"): kit pictures from the sprites "Kits/Kit&lt;id&gt;", the squad
/// screen's kit icon, and the choice of the three kits the club plays in.
/// </summary>
public class KitImageController : MonoBehaviour
{
    private int selectingSlot;

    public void LoadKitImage(int kitID, Transform target)
    {
        Util.SetSprite(target, Resources.Load<Sprite>("Kits/Kit" + kitID));
    }

    public void DrawKitChooseSquadIcon()
    {
        LoadKitImage(GameManager.instance.gameData.selectedClubKits[0], GameObject.Find("ChooseKitButton").transform.Find("KitImage"));
    }

    public void InitialiseKitSelection()
    {
        selectingSlot = 0;
    }

    /// <summary>Puts the kit in the slot being chosen, saves the kits and moves to the next slot.</summary>
    public void SelectKit(int kitID)
    {
        int[] kits = GameManager.instance.gameData.selectedClubKits;
        kits[selectingSlot] = kitID;
        selectingSlot = (selectingSlot + 1) % kits.Length;
        gameObject.AddComponent<AjaxRequest>().Post(new Dictionary<string, string>() {
            { "postaction", "selectKits" }, { "kits", string.Join(",", kits) } }, response => { });
        DrawKitSlots();
        DrawKitChooseSquadIcon();
    }

    public void DrawKitSlots()
    {
        int[] kits = GameManager.instance.gameData.selectedClubKits;
        Transform slots = GameObject.Find("SelectedKits").transform;
        for (int i = 0; i < kits.Length; i++)
        {
            LoadKitImage(kits[i], slots.Find("SelectedKit" + (i + 1)));
        }
    }
}
