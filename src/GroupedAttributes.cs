/// <summary>
/// The skill groups of the player window, numbered in the order that PlayerAttributes fills its
/// grouped array and that PlayerAttributeFunctions and UpgradePlayer index it by.
/// </summary>
public enum GroupedOutfieldAttributes
{
	Tackling,
	Shooting,
	Passing,
	Pace,
	Strength,
	Dribbling
}

public enum GroupedGKAttributes
{
	Goalkeeping,
	Passing,
	Strength,
	Pace
}
