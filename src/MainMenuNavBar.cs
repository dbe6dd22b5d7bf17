using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bottom navigation bar ("NavigationBarSlide"): one tab per menu screen, tab = screen + 2
/// (shop, squad, home, club, tournaments), and a slider under the selected tab that follows a
/// sideways drag of the screens.
/// </summary>
public class MainMenuNavBar : MonoBehaviour
{
    public string[] tabNames = { "ShopImage", "SquadImage", "HomeImage", "ClubImage", "TournamentsImage" };
    public float tabWidth = 75f;

    private int selectedTab = 2;

    void Start()
    {
        Transform tabs = transform.Find("NavImageLayer");
        for (int i = 0; i < tabNames.Length; i++)
        {
            int tab = i;
            tabs.Find(tabNames[i]).GetComponent<Button>().onClick.AddListener(() => SelectTab(tab, tab - 2, true));
        }
    }

    /// <summary>
    /// Marks the tab as selected; with moveScreen it also moves the menu to that screen (the menu
    /// itself calls it with false once it has moved).
    /// </summary>
    public void SelectTab(int tab, int screen, bool moveScreen)
    {
        selectedTab = tab;
        PlaceSlider(0f);
        if (moveScreen)
        {
            GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(screen);
        }
    }

    /// <summary>Moves the slider by a percentage of one tab width from the selected tab.</summary>
    public void MoveSliderManually(float percentage)
    {
        PlaceSlider(percentage / 100f);
    }

    public void StopMovingSliderManually()
    {
        PlaceSlider(0f);
    }

    void PlaceSlider(float tabsOffset)
    {
        RectTransform slider = transform.Find("Slider").GetComponent<RectTransform>();
        slider.anchoredPosition = new Vector2((selectedTab - 2 + tabsOffset) * tabWidth, slider.anchoredPosition.y);
    }
}
