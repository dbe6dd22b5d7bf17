/*
 * Splash screen that shows the branding matching the published app and loads the GeneratedMenu
 * scene after 1.5 seconds. The three Util checks decide which canvas children are active, and the
 * particle flash shows only with the SoccerManager branding.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour
{
    void Start()
    {
        // Show different loading screen and title depending on id of app being ran
        string identifier = Application.identifier;
        bool isSoccerManager = Util.IsSoccerManagerPublished();
        bool isGameLevelOne = Util.IsGameLevelOnePublished();
        bool isRussia = Util.IsRussiaPublished();
        // GameObject.Find returns only active objects, so all four children must start active; a
        // missing one makes SetActive throw.
        GameObject.Find("Canvas/GameLevelOne").SetActive(isGameLevelOne);
        GameObject.Find("Canvas/SoccerManager").SetActive(isSoccerManager);
        GameObject.Find("Canvas/ClashFootball").SetActive(isRussia);
        GameObject.Find("Canvas/ParticleFlash").SetActive(isSoccerManager);

        StartCoroutine("LoadMainScene");
    }

    IEnumerator LoadMainScene()
    {
        yield return new WaitForSeconds(1.5f);
        // Loads the menu scene in place of the splash scene.
        SceneManager.LoadScene("GeneratedMenu");
    }
}
