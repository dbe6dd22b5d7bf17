using System.Collections.Generic;

/// <summary>
/// One achievement of the catalogue (see Achievements). Achievements come in chains of one to
/// three steps (for example winning 5, 100 and 1000 matches): ParentReward names the chain by
/// its first step, ParentOrder is the step (1 first) and ChildrenNumber the chain's length.
/// Achieved and Claimed are copied from the server's achievementsData.
/// </summary>
public class Achievement
{
	// The numbers are the server's achievementtype ids.
	public enum type
	{
		JoinClub = 1,
		Arena2,
		Arena4,
		Arena9,
		NovicePlayer,
		SupremePlayer,
		UltimatePlayer,
		ThreeGoalWin,
		Attacker,
		SuperAttacker,
		CleanSheet,
		TightAtTheBack,
		WinningStreak,
		Unbeatable,
		Invincible,
		Saver,
		SuperSaver,
		Hoarder,
		SquadPlayerGood,
		ProfessionalPlayerGood,
		VeteranPlayerGood,
		SquadPlayerSuperb,
		ProfessionalPlayerSuperb,
		VeteranPlayerSuperb,
		SquadPlayerElite,
		ProfessionalPlayerElite,
		VeteranPlayerElite
	}

	public type AchievementType;
	public string AchievementName;
	public string AchievementDescription;
	public int CreditsReward;
	public int ManagerPointsReward;
	public int ParentReward;
	public int ParentOrder;
	public int ChildrenNumber;
	public bool Achieved;
	public bool Claimed;

	public Achievement(type achievementType, type parent, int parentOrder, int childrenNumber, int creditsReward, int managerPointsReward)
	{
		AchievementType = achievementType;
		AchievementName = GetAchievementName(achievementType);
		AchievementDescription = Translation.GetText("achievement-description-" + (int)achievementType);
		ParentReward = (int)parent;
		ParentOrder = parentOrder;
		ChildrenNumber = childrenNumber;
		CreditsReward = creditsReward;
		ManagerPointsReward = managerPointsReward;
	}

	public static string GetAchievementName(type achievementType)
	{
		return Translation.GetText("achievement-name-" + (int)achievementType);
	}
}

/// <summary>
/// The whole catalogue, in chain order: List yields the steps of each chain one after another,
/// which the achievements window relies on to show one step per chain.
/// </summary>
public class Achievements
{
	public Dictionary<Achievement.type, Achievement> List = new Dictionary<Achievement.type, Achievement>();

	public Achievements()
	{
		AddChain(new[] { Achievement.type.JoinClub }, new[] { 10 }, new[] { 20 });
		AddChain(new[] { Achievement.type.Arena2, Achievement.type.Arena4, Achievement.type.Arena9 }, new[] { 10, 20, 50 }, new[] { 20, 50, 100 });
		AddChain(new[] { Achievement.type.NovicePlayer, Achievement.type.SupremePlayer, Achievement.type.UltimatePlayer }, new[] { 10, 50, 100 }, new[] { 20, 100, 250 });
		AddChain(new[] { Achievement.type.ThreeGoalWin }, new[] { 10 }, new[] { 20 });
		AddChain(new[] { Achievement.type.Attacker, Achievement.type.SuperAttacker }, new[] { 20, 50 }, new[] { 50, 100 });
		AddChain(new[] { Achievement.type.CleanSheet, Achievement.type.TightAtTheBack }, new[] { 10, 30 }, new[] { 20, 60 });
		AddChain(new[] { Achievement.type.WinningStreak, Achievement.type.Unbeatable, Achievement.type.Invincible }, new[] { 20, 50, 100 }, new[] { 40, 100, 250 });
		AddChain(new[] { Achievement.type.Saver, Achievement.type.SuperSaver, Achievement.type.Hoarder }, new[] { 10, 30, 60 }, new[] { 20, 60, 120 });
		AddChain(new[] { Achievement.type.SquadPlayerGood, Achievement.type.ProfessionalPlayerGood, Achievement.type.VeteranPlayerGood }, new[] { 10, 20, 50 }, new[] { 20, 50, 100 });
		AddChain(new[] { Achievement.type.SquadPlayerSuperb, Achievement.type.ProfessionalPlayerSuperb, Achievement.type.VeteranPlayerSuperb }, new[] { 20, 40, 80 }, new[] { 40, 80, 160 });
		AddChain(new[] { Achievement.type.SquadPlayerElite, Achievement.type.ProfessionalPlayerElite, Achievement.type.VeteranPlayerElite }, new[] { 30, 60, 120 }, new[] { 60, 120, 240 });
	}

	private void AddChain(Achievement.type[] steps, int[] credits, int[] managerPoints)
	{
		for (int i = 0; i < steps.Length; i++)
		{
			List.Add(steps[i], new Achievement(steps[i], steps[0], i + 1, steps.Length, credits[i], managerPoints[i]));
		}
	}

	public void SetAchieved(Achievement.type achievementType, bool achieved)
	{
		List[achievementType].Achieved = achieved;
	}

	public void SetClaimed(Achievement.type achievementType, bool claimed)
	{
		List[achievementType].Claimed = claimed;
	}
}
