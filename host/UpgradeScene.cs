// The player upgrade scene ("Upgrade"), which MenuSceneChanger opens over the menu: the podium,
// the card anchor, the player generator and the boxes of skill and ability gains, where
// UpgradePlayer finds them, and UpgradeSceneManager on the animated pieces. UpgradeTimeline
// stands in for the scene's animation clips, whose events drive the upgrade's phases.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static SceneAssets;

public static class UpgradeScene
{
    public const string Name = MenuSceneChanger.UpgradeSceneName;

    public static void Build()
    {
        GameObject.Find("AnimatedPieces/SummaryCanvas");
        GameObject.Find("AnimatedPieces/Camera").GetComponent<Camera>();
        GameObject.Find("FaderCanvas").GetComponent<CanvasScaler>();

        GameObject.Find("Podium/PlayerAnchor");
        GameObject.Find("Podium/PodiumBase").GetComponent<MeshRenderer>().materials = new[] { Blank<Material>("White"), Blank<Material>("Glow"), Blank<Material>("Base") };
        foreach (string effect in new[] { "ChargeEffect", "BurstEffect" })
            GameObject.Find("Podium/" + effect).AddComponent<ParticleSystem>();
        foreach (string sprite in new[] { "UpgradeGlow", "UpgradeSunburst" })
            GameObject.Find("Podium/" + sprite).GetComponent<SpriteRenderer>();

        GameObject.Find("CurrentCardAnchor/CardAnchor");
        GameObject.Find("CurrentCardAnchor/NewCardBurst").AddComponent<ParticleSystem>();
        GameObject.Find("CurrentCardAnchor/LevelTextSparkles").AddComponent<ParticleSystem>();
        Engine.Place<CardImageController>("CurrentCardAnchor/CardGlowOverlay", c => c.images = Blanks<Sprite>("Sprite", 5));

        GameObject.Find("CardDataBox/CardData/ProgressBarAnchor/CardTemplateProgressBar/CardTemplate-LevelProgress");
        Engine.Place<ProgressBarController>("CardDataBox/CardData/ProgressBarAnchor/CardTemplateProgressBar/CardTemplate-LevelOutterImage");

        GameObject.Find("Databoxes").GetComponent<CanvasScaler>();
        GameObject.Find("Databoxes/LoadingSpinner").SetActive(false);
        for (int i = 0; i < 6; i++)
            Engine.Place<UpgradeAttributeRow>("Databoxes/Attributes/Contents/AttributeRow" + i);
        for (int i = 0; i < 2; i++)
            for (int j = 0; j < 3; j++)
                Engine.Place<UpgradeAbilityBox>("Databoxes/Abilities/AbilityBox" + i + "/AbilityInfo/AbilityAttr" + j);

        Engine.Place<PlayerModelGenerator>("PlayerGenerator", FillAssets);
        Engine.Place<UpgradeTimeline>("AnimatedPieces");
        Engine.Place<UpgradeSceneManager>("AnimatedPieces");
    }

}

/// <summary>
/// The animation clips of the upgrade scene's animated pieces: when the Animator is told to play
/// one, it calls the events that clip carries on UpgradeSceneManager, at the clip's times; a skip
/// bool cuts the clip to its end.
/// </summary>
public class UpgradeTimeline : MonoBehaviour
{
    Animator animator;
    UpgradeSceneManager manager;

    void Start()
    {
        animator = GetComponent<Animator>();
        manager = GetComponent<UpgradeSceneManager>();
    }

    void Update()
    {
        if (Play("SceneLoaded")) StartCoroutine(Clip(1f, null, manager.PerformNextOpeningStep));
        if (Play("AnimateUpgrade"))
            StartCoroutine(Clip(3f, "SkipUpgrade", manager.StartProgressBarDecreasing, manager.MakePlayerCharge,
                manager.PlayParticleBursts, manager.MakePlayerBurst, manager.DoneAnimatingPlayer));
        if (Play("ShowAbilities")) StartCoroutine(Clip(1f, "SkipAbilitiesEnter", manager.DoneAnimatingAbilities));
    }

    bool Play(string trigger)
    {
        if (!animator.GetBool(trigger)) return false;
        animator.ResetTrigger(trigger);
        return true;
    }

    // The events are spread over the clip's length; once the skip bool is set, the rest fire at once.
    IEnumerator Clip(float length, string skip, params Action[] events)
    {
        float step = length / events.Length;
        foreach (Action clipEvent in events)
        {
            for (float t = 0f; t < step && !(skip != null && animator.GetBool(skip)); t += Time.deltaTime)
                yield return null;
            clipEvent();
        }
    }
}
