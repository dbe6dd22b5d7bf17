using System;

/// <summary>
/// Builds the match engine's fixture from the game data: each side of the match (mpData's home
/// and away clubs) with its line-up, its players' skills, power cards and looks, and the seed.
/// </summary>
public class SeUtil {
	/// <summary>
	/// homeFormation and awayFormation replace a side's saved formation when above 0.
	/// </summary>
	public SeFixtureInfo GAME_loadToSE(GameData gameData, int homeFormation, int awayFormation, int seed) {
		SeFixtureInfo fixture = new SeFixtureInfo();
		fixture.seed = seed;
		fixture.home = LoadTeam(gameData.mpData.GetHomeClubData(), homeFormation);
		fixture.away = LoadTeam(gameData.mpData.GetAwayClubData(), awayFormation);
		return fixture;
	}

	/// <summary>
	/// players[i + 1] is the card in line-up box i: the keeper, the four starters, then the
	/// substitutes. A box whose card the club no longer holds stays empty.
	/// </summary>
	private SeFixtureInfo.SeFixtureInfoTeamData LoadTeam(MPClubData club, int formation) {
		SeFixtureInfo.SeFixtureInfoTeamData team = new SeFixtureInfo.SeFixtureInfoTeamData();
		team.clubName = club.clubName;
		team.kitID = club.kitID;
		team.formationID = formation > 0 ? formation : club.tacticsData.formationID;
		int[] lineup = club.tacticsData.lineup;
		team.players = new SeFixtureInfo.SePlayerInfo[lineup.Length + 1];
		for (int i = 0; i < lineup.Length; i++) {
			PlayerData playerData = Array.Find(club.playerData, p => p.playerDataID == lineup[i]);
			if (playerData != null) {
				team.players[i + 1] = LoadPlayer(playerData);
			}
		}
		return team;
	}

	private SeFixtureInfo.SePlayerInfo LoadPlayer(PlayerData playerData) {
		SeFixtureInfo.SePlayerInfo player = new SeFixtureInfo.SePlayerInfo();
		player.playerDataID = playerData.playerDataID;
		player.name = GameManager.instance.getPlayerName(playerData.playerDataID);
		player.level = Math.Max(1, playerData.level);
		// Skills run 0 to 20; the engine takes them as 0 to 1.
		double[] attributes = PlayerAttributes.Instance().getPlayerAttributes(playerData);
		player.attributes = new float[attributes.Length];
		for (int i = 0; i < attributes.Length; i++) {
			player.attributes[i] = Math.Min(1f, Math.Max(0f, (float)attributes[i] / 20f));
		}
		player.abilities = playerData.abilities;
		player.weight = playerData.weight;
		player.height = playerData.height;
		player.skinColour = playerData.skinColour;
		player.facialHair = playerData.facialHair;
		player.hairColour = playerData.hairColour;
		player.hairstyle = playerData.hairstyle;
		return player;
	}
}
