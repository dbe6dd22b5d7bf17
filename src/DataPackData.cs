using System;

/// <summary>
/// The data pack's name and images for one player.
/// </summary>
[Serializable]
public class DataPackData
{
    public int PlayerDataID;
    public string Nickname;
    public string Forename;
    public string Surname;
    public string ImageURL;
    public string ImageURLAction;
}

/// <summary>
/// Where one image lies in a combined atlas texture (y counts down from the top edge).
/// </summary>
public class DataPackTextureInfo
{
    public string fileName;
    public int x;
    public int y;
    public int w;
    public int h;
}

/// <summary>
/// An atlas index in the "JSON array" layout: one entry per image with its rectangle.
/// </summary>
[Serializable]
public class DPTextureDataList
{
    public DPTextureData[] frames = new DPTextureData[0];
}

[Serializable]
public class DPTextureData
{
    public string filename;
    public DPTextureFrame frame = new DPTextureFrame();
}

[Serializable]
public class DPTextureFrame
{
    public int x;
    public int y;
    public int w;
    public int h;
}

/// <summary>
/// The data packs a club may choose (the reply to getdatapacks): each one's dataPackID and
/// dataPackName, as the club's own pack stands in its GameData.
/// </summary>
[Serializable]
public class DataPackList
{
    public GameData[] dataPacks = new GameData[0];
}
