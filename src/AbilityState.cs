using System;

/// <summary>
/// A power card as a player holds it in a match: which ability, its level (from 1), rarity and
/// uses left, and, once played, by whom (playerID is the playerNum, playerIndex the team
/// position) and where on the pitch view it was dropped.
/// </summary>
[Serializable]
public class AbilityState {
    public int abilityID;
    public int level = 1;
    public string name;
    public int rarity;
    public int uses;
    public int playerID;
    public int playerIndex;
    public float playedAtX;
    public float playedAtY;
    public float playedAtZ;
}
