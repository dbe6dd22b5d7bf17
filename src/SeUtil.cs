using System;

/// <summary>
/// Builds the match engine's fixture (both squads, their line-ups and tactics) from the game data.
/// </summary>
public class SeUtil {
	public SeFixtureInfo GAME_loadToSE(GameData gameData, int homeIndex, int awayIndex, int seed) {
		throw new NotImplementedException();
	}
}
