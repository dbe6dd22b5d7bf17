/*
 * Tracks whether a pitch player button is selected and shows or hides the sibling "SelectedAction"
 * sprite to match, alongside the player's shirt ID, keeper flag and team side.
 */
using UnityEngine;

public class PlayerPitchButton : MonoBehaviour
{
    public bool selected;
    public int playerShirtID;
    public bool isKeeper;

    private SpriteRenderer selectedEffect;

    public bool isYourTeam;

    // Use this for initialization
    void Start()
    {
        selectedEffect = transform.parent.Find("SelectedAction").GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Acts as a toggle, and needs Start to have cached the sprite first.
    /// </summary>
    public void Selected()
    {
        if (selected)
        {
            Deselected();
        }
        else
        {

            selectedEffect.enabled = true;
            selected = true;
        }
    }

    public void Deselected()
    {
        selectedEffect.enabled = false;
        selected = false;
    }

    public void SetPlayer(int playerID, bool keeper)
    {
        playerShirtID = playerID;
        isKeeper = keeper;
    }

    public void SetTeam(bool yourTeam)
    {
        isYourTeam = yourTeam;
    }
}
