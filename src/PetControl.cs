using UnityEngine;

/// <summary>
/// The current pet in a level: spawned from petFbx (one entry per pet id 1..8) at the pet's level
/// and kept beside the player. It also holds the pet values the level UI and result screen read.
/// </summary>
public class PetControl : MonoBehaviour
{
    public static PetControl instance;

    public PetStruct[] petFbx;
    public Vector3 followOffset = new Vector3(-1.5f, 1f, 0);

    // Coin multiplier at level end.
    public float coinIncrease = 1f;
    // Skill uses left in this level.
    public int mlimitNum;
    // Sprite name of the skill button.
    public string skillIcon;

    private GameObject curPet;

    void Awake()
    {
        instance = this;
        int petId = Pet_Manager.GetCurPet();
        PetXmlData data = ConfigManager.Instance.GetPetConfig(petId, Pet_Manager.GetPetLevel(petId));
        GameObject prefab = GetPetPrefeb();
        if (data == null || prefab == null || data.level < 1)
        {
            return;
        }
        skillIcon = data.ani;
        // Pets 1 and 6 raise the coins at level end, pet 2 the score; pets 3, 4, 7 and 8 have a
        // skill button with one use per pet level.
        if (petId == 1 || petId == 6)
            coinIncrease = 1f + data.skillValue;
        if (petId == 2)
            TmpRecordMgr.Instance.playerStat.pointIncrease = 1f + data.skillValue;
        if (petId == 3 || petId == 4 || petId == 7 || petId == 8)
            mlimitNum = data.level;
        curPet = Instantiate(prefab, transform.position, Quaternion.identity);
        curPet.SetActive(true);
    }

    void Update()
    {
        if (curPet != null && PlayerControl.self != null)
        {
            curPet.transform.position = PlayerControl.self.transform.position + followOffset;
        }
    }

    /// <summary>
    /// Model of the current pet at its level: levels 0 and 1 use level1, 2 uses level2, higher
    /// levels use level3. Null without a pet.
    /// </summary>
    public GameObject GetPetPrefeb()
    {
        int petId = Pet_Manager.GetCurPet();
        if (petFbx == null || petId < 1 || petId > petFbx.Length)
        {
            return null;
        }
        PetStruct pet = petFbx[petId - 1];
        int level = Pet_Manager.GetPetLevel(petId);
        if (level <= 1)
            return pet.level1;
        if (level == 2)
            return pet.level2;
        return pet.level3;
    }

    public void DestroyCurrentPet()
    {
        if (curPet != null)
        {
            Destroy(curPet);
            curPet = null;
        }
    }

    public bool GetPetButtonVisiable()
    {
        return curPet != null && mlimitNum > 0;
    }

    public void OnPlaySkillAnimation()
    {
        if (curPet == null || mlimitNum <= 0)
        {
            return;
        }
        mlimitNum--;
        PlayerControl player = PlayerControl.self;
        switch (Pet_Manager.GetCurPet())
        {
            case 3: player.magnetTime = 5; break;
            case 4: player.invincibleStopTime = 5; break;
            case 7: player.HP = player.GetMaxHp(); break;
            case 8: TmpRecordMgr.Instance.playerStat.NutCount += 5; break;
        }
        // The skill button shows the uses left.
        PlayPanel.self.UpdateUI();
        Animation anim = curPet.GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play("skill");
        }
    }
}
