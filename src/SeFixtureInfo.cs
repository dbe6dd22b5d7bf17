using System;

/// <summary>
/// The fixture a match is played from: both sides' players and tactics, and the seed that the
/// match engine's random numbers start from, so that every client plays the same match.
/// </summary>
[Serializable]
public class SeFixtureInfo {
    public int seed;
    public SeFixtureInfoTeamData home;
    public SeFixtureInfoTeamData away;

    /// <summary>
    /// One side. players[0] is unused: index i is the player's playerNum, 1 is the keeper, the
    /// next four start and the rest are substitutes. The instruction values are those of
    /// cSquad.cInstructions (3 is a neutral mentality, 2 a neutral tempo).
    /// </summary>
    [Serializable]
    public class SeFixtureInfoTeamData {
        public string clubName;
        public int kitID;
        public int managerLevel = 1;
        public int formationID;
        public int mentality = 3;
        public int tempoid = 2;
        public int pressingid = 3;
        public int passingstyleid = 2;
        public int attackingstyle = 2;
        public SePlayerInfo[] players;
    }

    /// <summary>
    /// One player: his card's level, the 29 attributes of PlayerAttributes scaled to 0..1, the
    /// ability ids of the player's power cards, and the looks that the player figure is built from.
    /// </summary>
    [Serializable]
    public class SePlayerInfo {
        public int playerDataID;
        public string name;
        public int level;
        public float[] attributes;
        public int[] abilities;
        public float weight;
        public float height;
        public int skinColour;
        public int facialHair;
        public int hairColour;
        public int hairstyle;
    }
}
