using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the menu's overlay prefabs (on "SceneManager"): it instantiates the top bar and the
/// challenge top panel under OverlayCanvas when the menu loads, keeps them by name, and holds the
/// prefabs of the pack reward and goal ball animations; back from a match it has the menu drawn again.
/// </summary>
public class MenuPrefabController : MonoBehaviour
{
    public GameObject topBar;
    public GameObject challengeTopPanel;
    public GameObject packReward;
    public GameObject ballFlying;

    private Dictionary<string, GameObject> placed = new Dictionary<string, GameObject>();

    void Awake()
    {
        Transform overlay = GameObject.Find("OverlayCanvas").transform;
        Place("topBar", topBar, overlay);
        Place("challengeTopPanel", challengeTopPanel, overlay);
    }

    /// <summary>
    /// The menu loaded again after a match: the GameManager kept from before (this scene's own copy
    /// destroys itself) draws it on this scene's canvas. Its login is kept, so after a finished
    /// match it asks for the club's data itself; after a lost connection it logs in again.
    /// </summary>
    void Start()
    {
        GameManager gm = GameManager.instance;
        if (gm.initialScreensDrawn)
        {
            gm.gameCanvas = GameObject.Find("GameCanvas");
            gm.InitialiseGame();
            if (gm.matchJustFinished)
            {
                gm.GetInitialDataNowAuthenticated();
            }
        }
    }

    void Place(string key, GameObject prefab, Transform parent)
    {
        GameObject instance = Instantiate(prefab, parent, false);
        instance.SetActive(true);
        placed[key] = instance;
    }

    public GameObject GetFromDictionary(string key)
    {
        return placed[key];
    }

    /// <summary>Tells the top bar's animators which screen is showing.</summary>
    public void SetScreenAnimators(int screen)
    {
        foreach (Animator animator in placed["topBar"].GetComponentsInChildren<Animator>())
        {
            animator.SetInteger("Screen", screen);
        }
    }
}
