/// <summary>
/// The buy and open-now buttons of a pack (pack slots, pack modal): a click buys the pack for its
/// credits, with no free or goal pack checks.
/// </summary>
public class ShopBuyPack : PackOnClick
{
    protected override void OnClick()
    {
        GameManager.instance.buyPack(packLevel, packSlot, CreditAmount);
    }
}
