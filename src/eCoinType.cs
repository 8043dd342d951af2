/// <summary>
/// Coin kinds picked up in a level (CoinControl).
/// </summary>
public enum eCoinType
{
    gold,
    silver,
    big_coin
}
