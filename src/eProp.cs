/// <summary>
/// Pickup kinds handled by PropTrigger.
/// </summary>
public enum eProp
{
    magnet,
    heart,
    luckyCoin,
    flight,
    doughnut,
    star,
    nut,
    apple,
    orange,
    banana,
    watermelon,
    Chest,
    Honey,
    JinGubang,
    JiJiaMao
}
