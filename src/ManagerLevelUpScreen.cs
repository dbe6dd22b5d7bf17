using System;
using BRITEVEX.Player.PlayerAttributeFunctions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The manager level screen over the menu: the club's manager level, the level points it has
/// to spend and the skill boosts its spent points hold (managerLevelUnlocksData, as the club
/// profile shows them), or after a level-up the new level. Its close button removes it and turns
/// swiping back on.
/// </summary>
public class ManagerLevelUpScreen : MonoBehaviour
{
    public void DrawLevelUpScreen(int previousLevel)
    {
        Draw(Translation.GetText("manager-level-up"), previousLevel + 1);
    }

    public void DrawScreen(int level)
    {
        Draw(Translation.GetText("manager-level"), level);
    }

    void Draw(string heading, int level)
    {
        Transform panel = transform.Find("Panel");
        panel.Find("HeadingText").GetComponent<Text>().text = heading;
        panel.Find("LevelText").GetComponent<Text>().text = level.ToString();
        panel.Find("PointsText").GetComponent<Text>().text = Translation.GetText("manager-level-points") + ": " + GameManager.instance.GetAvailableManagerLevelPoints();
        Transform boosts = panel.Find("ManagerPanelAttributesBoost");
        int[] unlocks = GameManager.instance.gameData.managerLevelUnlocksData;
        DrawBoost(boosts.Find("PlayerModal-GoalkeeperOutter"), PlayerAttributeFunctions.GetAttributeString(GroupedGKAttributes.Goalkeeping), PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedGKAttributes.Goalkeeping, unlocks));
        foreach (GroupedOutfieldAttributes attr in Enum.GetValues(typeof(GroupedOutfieldAttributes)))
        {
            DrawBoost(boosts.Find("PlayerModal-" + attr + "Outter"), PlayerAttributeFunctions.GetAttributeString(attr), PlayerAttributeFunctions.GetManagerLevelAttributeBoost(attr, unlocks));
        }
        Button close = panel.Find("CloseButton").GetComponent<Button>();
        close.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("close");
        close.onClick.AddListener(() => {
            GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(true);
            Destroy(gameObject);
        });
    }

    static void DrawBoost(Transform row, string name, int boost)
    {
        row.Find("PlayerModal-Desc").GetComponent<Text>().text = name;
        row.Find("PlayerModal-AttrManagerBoost").GetComponent<Text>().text = boost > 0 ? "+" + boost : "0";
    }
}
