using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the menu's overlay prefabs (on "SceneManager"): it instantiates the top bar and the
/// challenge top panel under OverlayCanvas when the menu loads, keeps them by name, and holds the
/// prefabs of the pack reward and goal ball animations.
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
