/// <summary>
/// Lists the coin packs; UnibillAdapter matches these names against inventory item names.
/// </summary>
public class Purchase
{
    public enum Items
    {
        COINS_1000,
        COINS_5000,
        COINS_10000
    }
}
