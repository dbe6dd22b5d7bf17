using UnityEngine;

/// <summary>
/// A card background by card type (images in card type order), and on the squad screen's sort
/// button the icon of the sort order.
/// </summary>
public class CardImageController : GenericImageController
{
    public Sprite[] squadOrderImages;

    public void LoadCardTypeImage(int cardType)
    {
        LoadImage(cardType);
    }

    public void LoadSquadFilterButton(int order)
    {
        Util.SetSprite(transform, squadOrderImages[order]);
    }
}
