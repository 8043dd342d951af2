using UnityEngine;

/// <summary>
/// Panel "PetHatchPanel": the fruit-feeding dialog. setPetIndex is called before it is shown.
/// A feed spends the pet's needApple of one fruit for that fruit's experience: apple 1, orange 2,
/// banana 3, watermelon 10 (the keys of pet_Item.JuageNum).
/// </summary>
public class PetHatchPanel : MonoBehaviour
{
    public static PetHatchPanel self;

    // Counts of apple, orange, banana, watermelon (the apple_pay_panel packs 0..3); their objects are
    // the fruit buttons.
    public UILabel[] fruitNum;
    public UILabel expLabel;
    public UILabel levelLabel;
    public UILabel needLabel;

    private static readonly int[] fruitExp = { 1, 2, 3, 10 };
    private static readonly UICurrencyType[] fruits = { UICurrencyType.Tools1_Apple, UICurrencyType.Tools5_Orange, UICurrencyType.Tools6_Banana, UICurrencyType.Tools7_Watermelon };

    private static int petIndex;
    private static pet_Item petItem;

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {
        UpdateUI(petIndex, false);
    }

    public static void setPetIndex(int index, pet_Item item)
    {
        petIndex = index;
        petItem = item;
    }

    public void UpdateUI(int petId, bool isLevelUp)
    {
        petIndex = petId;
        int level = Pet_Manager.GetPetLevel(petId);
        // Level 3 is the top: nothing more to feed.
        if (isLevelUp && level >= 3)
        {
            OnClose();
            return;
        }
        levelLabel.text = "level:" + level;
        expLabel.text = Pet_Manager.GetPetCurExp(petId) + "/" + Pet_Manager.GetPetNeedExp(petId);
        needLabel.text = "x" + Pet_Manager.GetPetNeedApple(petId);
        UpdateNum();
    }

    /// <summary>
    /// Refreshes the fruit counts after buying in "apple_pay_panel".
    /// </summary>
    public void UpdateNum()
    {
        for (int i = 0; i < fruits.Length; i++)
        {
            fruitNum[i].text = "" + GameRecordUtil.GetCurrency(fruits[i]);
        }
    }

    /// <summary>
    /// Feed button on a fruit (its count label). Short of that fruit, its shop opens instead.
    /// </summary>
    public void Feed(GameObject fruit)
    {
        int i = System.Array.FindIndex(fruitNum, l => l.gameObject == fruit);
        int level = Pet_Manager.GetPetLevel(petIndex);
        if (i < 0 || level < 1 || level >= 3)
        {
            return;
        }
        if (GameRecordUtil.GetCurrency(fruits[i]) < Pet_Manager.GetPetNeedApple(petIndex))
        {
            OpenShop(i);
            return;
        }
        if (petItem != null && petItem.petIndex == petIndex)
        {
            petItem.petHatch(fruitExp[i]);
            UpdateUI(petIndex, Pet_Manager.GetPetLevel(petIndex) > level);
            return;
        }
        GameRecordUtil.AddCurrency(fruits[i], -Pet_Manager.GetPetNeedApple(petIndex));
        Pet_Panel.self.PetLevelUp(fruitExp[i]);
    }

    /// <summary>
    /// Buy button on a fruit: the fruit shop opens on its pack.
    /// </summary>
    public void BuyFruit(GameObject fruit)
    {
        OpenShop(System.Array.FindIndex(fruitNum, l => l.gameObject == fruit));
    }

    void OpenShop(int index)
    {
        pet_BuyApple.setBuyPanel(index);
        UIManager.instance.ShowPanel("apple_pay_panel", 700);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("PetHatchPanel");
    }
}
