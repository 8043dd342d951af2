/// <summary>
/// Treasure-search state of a pet slot (Pet_Manager.GetGridStat).
/// </summary>
public enum PetGridStat
{
    normal,
    searching,
    searchFinish
}
