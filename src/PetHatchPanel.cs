using UnityEngine;

/// <summary>
/// Panel "PetHatchPanel": the fruit-feeding dialog. setPetIndex is called before it is shown.
/// </summary>
public class PetHatchPanel : MonoBehaviour
{
    public static PetHatchPanel self;

    private static int petIndex;
    private static pet_Item petItem;

    void Awake()
    {
        self = this;
    }

    public static void setPetIndex(int index, pet_Item item)
    {
        petIndex = index;
        petItem = item;
    }

    public void UpdateUI(int petId, bool isLevelUp)
    {
    }

    /// <summary>
    /// Refreshes the fruit counts after buying in "apple_pay_panel".
    /// </summary>
    public void UpdateNum()
    {
    }
}
