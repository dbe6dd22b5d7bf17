/// <summary>An arena's picture, by arena level (the images are in level order).</summary>
public class ArenaImageController : GenericImageController
{
    public void LoadArenaImage(int arenaLevel)
    {
        LoadImage(arenaLevel);
    }
}
