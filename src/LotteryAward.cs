/// <summary>
/// One lottery wheel slot: the item, how many, and its chance in percent.
/// </summary>
public class LotteryAward
{
    public int itemId;
    public int count;
    public int rate;

    public LotteryAward(int itemId, int count, int probability)
    {
        this.itemId = itemId;
        this.count = count;
        this.rate = probability;
    }
}
