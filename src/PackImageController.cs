/*
 * Swaps the sprite on this object's SpriteRenderer, or on its UI Image when there is no renderer,
 * for card packs, cash and coins. Pack sprites are loaded from Resources by path after
 * GetPackSpriteForIndex maps a pack level to a slot in packImageNames. Cash and coin sprites come
 * from inspector-assigned arrays indexed by level minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackImageController: MonoBehaviour {
	public Sprite[] coinImages;
	public Sprite[] cashImages;

	private string[] packImageNames = {
		"CardPacks/CardPackFree",
		"CardPacks/CardPackGoal",
		"CardPacks/CardPackBronze", 
		"CardPacks/CardPackSilver", 
		"CardPacks/CardPackGold",
		"CardPacks/CardPackPlatinum", 
		"CardPacks/CardPackDiamond", 
		"CardPacks/CardPackLeague",
		"CardPacks/CardPackLeague",
		"CardPacks/CardPackLeague", 
		"CardPacks/CardPackLeague",
		"CardPacks/CardPackLeague",
	};

	public void LoadPackImage (int packLevel)
	{
		var spriteRenderer = GetComponent<SpriteRenderer> ();
		int NewIndex = GetPackSpriteForIndex (packLevel);
		if (spriteRenderer != null) {
			spriteRenderer.sprite = Resources.Load<Sprite> (packImageNames [NewIndex]);
			spriteRenderer.color = Util.HexToColour ("FFFFFFFF");
		} else {
			var image = GetComponent<Image> ();
			if (image != null) {
				image.sprite = Resources.Load<Sprite> (packImageNames [NewIndex]);
				image.color = Util.HexToColour ("FFFFFFFF");
			}
		}
	}

	public void LoadCashImage (int cashLevel)
	{
		// Levels are 1-based: cashLevel 1 picks cashImages[0].
		int newIndex = cashLevel - 1;

		var spriteRenderer = GetComponent<SpriteRenderer> ();
		if (spriteRenderer != null)
			spriteRenderer.sprite = cashImages [newIndex];
	}

	public void LoadCoinImage (int coinLevel)
	{
		int newIndex = coinLevel - 1;

		var spriteRenderer = GetComponent<SpriteRenderer> ();
		if (spriteRenderer != null) {
			spriteRenderer.sprite = coinImages [newIndex];
		}
	}

	/// <summary>
	/// Destroys the packAnimObj object and has GameManager redraw the pack slots.
	/// </summary>
	public void endSlotPackAnimator ()
	{
		var gm = GameObject.Find ("GameManager").GetComponent <GameManager>();

		GameObject UserPackSlotsObj = GameObject.Find ("packAnimObj").gameObject;

		Destroy (UserPackSlotsObj);

		gm.drawPackSlots (0);
	}

	/// <summary>
	/// Levels below 13 map to level minus one (1 gives CardPackFree, 2 CardPackGoal, 12 the last
	/// League entry); 13 to 16 give 0, 17 and 18 give 2, 19 gives 3, and any higher level gives 1.
	/// Levels below 1 give a negative index, which packImageNames cannot hold.
	/// </summary>
	public static int GetPackSpriteForIndex (int index)
	{
		int Output = 1;

		if (index < 13) {
			Output = index - 1;
		} else {
			switch (index) {
			case 13:
				Output = 0;
				break;
				
			case 14:
				Output = 0;
				break;

			case 15:
				Output = 0;
				break;
                    
			case 16:
				Output = 0;
				break;

			case 17:
				Output = 2;
				break;

			case 18:
				Output = 2;
				break;

			case 19:
				Output = 3;
				break;

			default:
				Output = 1;
				break;
			}
		}
		return Output;
	}
}
