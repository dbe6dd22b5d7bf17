using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The manager level screen over the menu: the club's manager level and the level points it has
/// to spend, or after a level-up the new level. Its close button removes it and turns swiping
/// back on.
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
        Button close = panel.Find("CloseButton").GetComponent<Button>();
        close.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("close");
        close.onClick.AddListener(() => {
            GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(true);
            Destroy(gameObject);
        });
    }
}
