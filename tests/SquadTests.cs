using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The squad from the program's start, against the stand-in server, driven by taps: the squad and
// tactics, the player card, the player upgrade, the manager level.
public class SquadTests : AgainstTheServer
{
    const string Squad = "GameCanvas/ScreenScroller/SquadScreen/ScrollView/Viewport/Content/";
    const string Footer = "PlayerCardModal(Clone)/CardTemplate-Footer/UpgradePlayerFooter(Clone)/ButtonPanel/";

    public SquadTests()
    {
        JObject club = (JObject)server.Data["newClub"]["clubData"];
        club["tutorialComplete"] = 1;
        club["tutorialWins"] = 3;
        club["tutorialStage"] = 3;
    }

    JObject NewClub { get { return (JObject)server.Data["newClub"]; } }

    // The menu as the program starts it, on the squad screen.
    Account StartOnTheSquad()
    {
        GameHost.Start("GeneratedMenu", 0.05f);
        GameHost.Run("wait 8");
        GameHost.Run("tap OverlayCanvas/NavigationBarSlide/NavImageLayer/SquadImage");
        return server.Accounts.Last();
    }

    // A tap on a card opens its drop-down; the option is then tapped.
    static void CardOption(string card, string option)
    {
        GameHost.Run("tap " + card);
        GameHost.Run("tap PlayerDropDown/" + option);
    }

    // A line-up player with the cards for his next level shimmers; a bench player swapped
    // into the line-up from his drop-down takes the keeper's box, the keeper goes to the bench,
    // each card's stats side showing its own player, and the new line-up and formation are saved.
    [Fact]
    public void ABenchPlayerSwappedIntoTheLineupAndANewFormationAreSaved()
    {
        NewClub["playerData"][8]["levelProgress"] = 5;
        NewClub["playerData"][4]["levelProgress"] = 0;
        Account account = StartOnTheSquad();
        Assert.NotNull(Engine.FindActive("playerbox2/tactics9/CardTemplate-ProgressBar/CardTemplateProgressBarSmall(Clone)/Shimmer"));
        Assert.Null(Engine.FindActive("SquadList/squad5/CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/Shimmer"));
        JArray lineup = (JArray)account.Game["tacticsData"]["lineup"];
        int bench = account.Players.Select(p => (int)p["playerDataID"]).First(id => !lineup.Any(l => (int)l == id));
        int replaced = (int)lineup[5];

        GameHost.Run("tap ButtonCardFlip");
        CardOption("SquadList/squad" + bench, "SwapButton");
        GameHost.Run("tap tactics" + replaced);
        GameHost.Run("wait 1");
        GameHost.Run("tap FormationButtonRight");
        GameHost.Run("wait 1");

        Assert.Equal(bench, (int)account.Game["tacticsData"]["lineup"][5]);
        Assert.Equal(2, (int)account.Game["tacticsData"]["formationID"]);
        Assert.NotNull(Engine.FindActive(Squad + "TacticsPitchTemplate/playerbox5/tactics" + bench + "/CardTemplateAttributesOutfieldSquadReverse"));
        Assert.Null(Engine.FindActive("tactics" + bench + "/CardTemplateAttributesGKSquadReverse"));
        Assert.NotNull(Engine.FindActive(Squad + "SquadList/squad" + replaced + "/CardTemplateAttributesGKSquadReverse"));
        Assert.Null(Engine.FindActive(Squad + "SwapList"));
    }

    // A squad card's Info opens the player modal with his grouped skills, his abilities and
    // his progress; its footer's upgrade names the cards he lacks, its release sells him for his value.
    [Fact]
    public void ThePlayerModalShowsTheSkillsAbilitiesAndProgressAndItsFooterReleasesThePlayer()
    {
        Account account = StartOnTheSquad();
        JObject player = account.Player(6);
        int[] skills = PlayerAttributes.Instance().getGroupedPlayerAttributes(player.ToObject<PlayerData>());
        int cash = account.Cash;

        CardOption("SquadList/squad6", "InfoButton");
        string modal = GameHost.Run("show PlayerCardModal(Clone)");
        Assert.Contains("PlayerModal-PaceOutter/PlayerModal-Attr: \"" + skills[(int)GroupedOutfieldAttributes.Pace] + "\"", modal);
        Assert.Contains("AbilityName: \"" + GameManager.instance.configData.configPowerCards[(int)player["abilities"][0]].abilityName + "\"", modal);
        Assert.Contains("CardTemplateProgressBarLarge(Clone)/xp: \"0 / 2\"", modal);
        GameHost.Run("tap " + Footer + "PlayerModal-DisabledUpgradeBtn");
        Assert.Contains("ToastText: \"Not enough XP to upgrade: 2 cards needed\"", GameHost.Run("show GeneralCanvas"));

        GameHost.Run("tap " + Footer + "PlayerModal-ReleaseBtn");
        GameHost.Run("wait 1");
        Assert.Null(account.Player(6));
        Assert.Equal(cash + (int)player["coinValue"], account.Cash);
        Assert.Null(Engine.FindActive(Squad + "SquadList/squad6"));
    }

    // An upgrade from the player modal runs the upgrade scene, its skills count up to the next
    // level's, and back on the menu the card shows its new level, a Good card's level 3 makes its
    // achievement, and the points it gives raise the manager's level and the level-up screen shows.
    [Fact]
    public void AnUpgradeCountsTheSkillsUpAndBackOnTheMenuTheManagerLevelsUp()
    {
        JToken seeded = NewClub["playerData"][5];
        seeded["level"] = 2;
        seeded["levelRating"] = (int)seeded["levelRating"] + 1;
        seeded["levelProgress"] = BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetLevelProgressTarget(2, (int)seeded["rating"]);
        NewClub["clubData"]["managerPoints"] = 99;
        Account account = StartOnTheSquad();
        PlayerData before = account.Player(6).ToObject<PlayerData>();
        PlayerData after = (PlayerData)before.Clone();
        after.levelRating++;
        int pace = (int)GroupedOutfieldAttributes.Pace;
        int[] skills = PlayerAttributes.Instance().getGroupedPlayerAttributes(before);
        int[] nextSkills = PlayerAttributes.Instance().getGroupedPlayerAttributes(before, after);

        CardOption("SquadList/squad6", "InfoButton");
        GameHost.Run("tap " + Footer + "PlayerModal-UpgradeBtn");
        GameHost.Run("wait 5");
        Assert.Contains("AttributeRow" + pace + "/PlayerModal-AttrChange: \"+ " + (nextSkills[pace] - skills[pace]) + "\"", GameHost.Run("show Databoxes"));
        GameHost.Run("wait 5");
        Assert.Contains("AttributeRow" + pace + "/PlayerModal-Attr: \"" + nextSkills[pace] + "\"", GameHost.Run("show Databoxes"));
        // A tap shows the abilities counting up; more taps end the count and go back to the menu.
        GameHost.Run("tap Databoxes");
        Assert.Contains("AbilityBox0/AbilityInfo/AbilityAttr0/AttrIncrease: \"+", GameHost.Run("show Databoxes"));
        for (int i = 0; i < 5 && Engine.FindActive("Databoxes") != null; i++)
        {
            GameHost.Run("wait 1");
            GameHost.Run("tap Databoxes");
        }
        Assert.Null(Engine.FindActive("Databoxes"));

        Assert.Equal(3, (int)account.Player(6)["level"]);
        Assert.Contains("squad6/CardTemplate-Level: \"" + Translation.GetText("card-level-num").Replace("{1}", "3"), GameHost.Run("show " + Squad + "SquadList/squad6"));
        // The menu's objects outlast the upgrade scene.
        Assert.NotNull(Engine.FindActive("FormationButtonRight"));
        GameHost.Run("wait 6");
        Assert.Contains(account.Game["achievementsData"], a => (int)a["achievementType"] == (int)Achievement.type.SquadPlayerGood);
        string levelUp = GameHost.Run("show OverlayCanvas/ManagerLevelUpScreen");
        Assert.Contains("HeadingText: \"" + Translation.GetText("manager-level-up") + "\"", levelUp);
        Assert.Contains("LevelText: \"2\"", levelUp);
    }

    // The manager level screen from the top bar shows the level, the points left to spend
    // and the skill boosts the spent points hold.
    [Fact]
    public void TheManagerLevelScreenShowsThePointsLeftAndTheBoostsBought()
    {
        NewClub["clubData"]["level"] = 3;
        NewClub["managerLevelUnlocksData"][4] = 2;
        StartOnTheSquad();

        GameHost.Run("tap TopBarLevelButtonZone");
        string screen = GameHost.Run("show OverlayCanvas/ManagerLevelUpScreen");
        Assert.Contains("LevelText: \"3\"", screen);
        Assert.Contains("PointsText: \"" + Translation.GetText("manager-level-points") + ": 3\"", screen);
        Assert.Contains("PlayerModal-ShootingOutter/PlayerModal-AttrManagerBoost: \"+2\"", screen);
        GameHost.Run("tap ManagerLevelUpScreen/Panel/CloseButton");
        Assert.Null(Engine.FindActive("OverlayCanvas/ManagerLevelUpScreen"));
    }
}
