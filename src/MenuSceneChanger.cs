using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens the player upgrade scene over the menu and closes it again (on "GameManager"). While it
/// is open the menu's event system is off, so taps reach only the upgrade scene.
/// </summary>
public class MenuSceneChanger : MonoBehaviour
{
    public enum SceneSource { UPGRADE_SCENE }

    public const string UpgradeSceneName = "Upgrade";

    private GameObject menuEventSystem;

    public void DisableMenuEventSystem()
    {
        menuEventSystem = GameObject.Find("EventSystem");
        menuEventSystem.SetActive(false);
    }

    public void ChangeToUpgradeScreen()
    {
        SceneManager.LoadSceneAsync(UpgradeSceneName, LoadSceneMode.Additive);
    }

    /// <summary>Makes the upgrade scene the active one (true), or the menu again (false).</summary>
    public void SetSecondarySceneActive(bool active)
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(active ? UpgradeSceneName : "GeneratedMenu"));
    }

    public void ChangeToMenuScene(SceneSource source)
    {
        SetSecondarySceneActive(false);
        SceneManager.UnloadSceneAsync(UpgradeSceneName);
        if (menuEventSystem != null)
        {
            menuEventSystem.SetActive(true);
        }
    }
}
