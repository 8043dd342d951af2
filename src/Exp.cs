/// <summary>
/// Current and needed experience of the pet that was fed last (Pet_Manager.expValue).
/// </summary>
public class Exp
{
    public int cupEXP;
    public int needEXP;
}
