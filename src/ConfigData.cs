using System;

/// <summary>
/// The server's game configuration (the configData part of clubdataunity). configPowerCards is
/// filled on the client by AbilityCatalogue.
/// </summary>
[Serializable]
public class ConfigData
{
    public string configTok;
    public ConfigPowerCardData[] configPowerCards = new ConfigPowerCardData[0];
    public ConfigLeaguePackData configLeaguePackData = new ConfigLeaguePackData();
    public ConfigManagerLevelData configManagerLevel = new ConfigManagerLevelData();
    // One row per use: 0 arena points, 1 cash per win, 2/3 request good/superb XP, 4/5 donation
    // good/superb XP, and the pack levels' reward tables.
    public ConfigPackData[] configPackData = new ConfigPackData[0];
    public string[] configChallengeName = new string[0];
    public string[] configChallengeManagerName = new string[0];
}

[Serializable]
public class ConfigLeaguePackData
{
    public int[] totalLevel = new int[0];
}

/// <summary>
/// Per manager level values, indexed by level - 1.
/// </summary>
[Serializable]
public class ConfigManagerLevelData
{
    public int[] xpNextLevel = new int[0];
    public float[] goalWidth = new float[0];
    public float[] goalHeight = new float[0];
    public float[] fitnessRegain = new float[0];
    public float[] abilityCooldown = new float[0];
}

/// <summary>
/// One row of the pack configuration; its arrays are indexed by arena level - 1.
/// </summary>
[Serializable]
public class ConfigPackData
{
    public int[] arenaData = new int[0];
    public int[] chanceNewPlayer = new int[0];
    public int[] packCardRewardsGuaranteedElite = new int[0];
    public int[] packCardRewardsGuaranteedSuperb = new int[0];
    public int[] packCardRewardsTotal = new int[0];
    public int[] packCashRewardsHigher = new int[0];
    public int[] packCashRewardsLower = new int[0];
    public int[] buyPackAmount = new int[0];
}

/// <summary>
/// One power card (ability); configData.configPowerCards is indexed by ability id. The arrays
/// are indexed by card level - 1.
/// </summary>
[Serializable]
public class ConfigPowerCardData
{
    public string abilityName;
    // 1: the player and the nearest opponent in the radius, 2: a circle at a point, 3: the
    // player and the whole other side.
    public int abilityDeployment;
    public int[] powerCardCost = new int[0];
    public float[] powerCardEffect = new float[0];
    public float[] powerCardDuration = new float[0];
    public float[] powerCardRadius = new float[0];
    public ConfigPowerCardEffect[] effects = new ConfigPowerCardEffect[0];
}

[Serializable]
public class ConfigPowerCardEffect
{
    // Percent, by card level - 1.
    public float[] amount = new float[0];
}
