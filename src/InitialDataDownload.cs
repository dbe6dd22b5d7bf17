using System;

/// <summary>
/// The reply to clubdataunity: the server's configuration and the customer's game data.
/// </summary>
[Serializable]
public class InitialDataDownload
{
    public ConfigData configData = new ConfigData();
    public GameData gameData = new GameData();
}
