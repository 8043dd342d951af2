/*
 * Static helpers that keep pet progress in PlayerPrefs and join it with pet configuration rows
 * from ConfigManager. A pet's level is stored under the name of its petName enum value, and its
 * experience under the name of its PetLevel enum value. The pet id and stored level then select a
 * PetXmlData row for skill, costs and experience thresholds. ReadRewardXml fills the shared static
 * petReward list, which findRewardInfo scans by a computed id. Grid search state is kept as two
 * boolean flags per grid id through DataUtil.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pet_Manager : MonoBehaviour {
    //mark:获取配置的dictionary
    private Dictionary<int, PetXmlData> petDict;

    /// <summary>
    /// Shared by every caller. ReadRewardXml appends without clearing, so each call adds another
    /// copy of every Search row.
    /// </summary>
    public static List<PetReward> petReward = new List<PetReward>();
    
    //mark: 设置，获取当前宠物等级
    public static int GetPetLevel(int id)
    {
        // An unset key reads as 0, so a pet that was never levelled counts as level 0, which
        // GetPetUnlockNum treats as locked.
        return PlayerPrefs.GetInt(((petName)(id)).ToString());
    }
    public static void SetPetLevel(int id, int PetLevel)
    {
        int  level = GetPetLevel(id);
        // Levels only move upward: a value not greater than the stored one is ignored, e.g. stored
        // 2 and PetLevel 1 leaves 2.
        if (PetLevel > level)
        {
            PlayerPrefs.SetInt(((petName)(id)).ToString(), PetLevel);
        }

    }

    //mark:宠物数据的初始化
    public static void playerPetDataInit()
    {
        for (int i = 0; i < 10; i++)
        {
            // SetPetLevel writes only a larger value, so passing 0 leaves each stored level as it
            // is; the isPetDataInited flag is rewritten on each of the ten passes.
            SetPetLevel(i, 0);
            PlayerPrefs.SetInt("isPetDataInited", 1);

        }
    }

    public static void changePetUpdateCD()
    {
        // Flips the stored flag between 0 and 1; an unset key reads as 0 and so becomes 1 on the
        // first call.
        if (PlayerPrefs.GetInt("isPetUpdateCD") == 0)
            PlayerPrefs.SetInt("isPetUpdateCD", 1);
        else
            PlayerPrefs.SetInt("isPetUpdateCD", 0);
    }

    #region xml数据处理
    public static void ReadRewardXml()
    {
        Mono.Xml.SecurityParser xparser = new Mono.Xml.SecurityParser();
        var path = "Search.xml";
        // Resources.Load takes a path without its extension, so the name is cut at the dot before
        // loading, and the asset's text is parsed.
        xparser.LoadXml(Resources.Load(path.Split('.')[0]).ToString());
        System.Security.SecurityElement security = xparser.ToXml();
        foreach (System.Security.SecurityElement se in security.Children)
        {
            // Only direct children tagged Search become rewards; rewardType, num and chance are
            // semicolon lists that setReward in pet_Item reads in parallel by position.
            if (se.Tag == "Search")
            {
                PetReward petData = new PetReward();
                petData.id = Convert.ToInt32(se.Attribute("id"));
                petData.needGold = se.Attribute("needGold");
                petData.rewardType = se.Attribute("rewardType").Split(';');
                petData.num = se.Attribute("num").Split(';');
                petData.chance = se.Attribute("chance").Split(';');
                petReward.Add(petData);
            }
        }
    }
    #endregion

    //获取当前宠物技能
    public static string GetCurPetSkill()
    {
        // The current pet id and its stored level select the config row; when no row exists the
        // skill name is null.
        int level = GetPetLevel(GetCurPet());
        PetXmlData data = ConfigManager.Instance.GetPetConfig(GetCurPet(), level);
        if (data != null)
            return data.ani;
        return null;
    }

    // 获取当前宠物技能数值
    public static float GetCurPetSkillValue()
    {
        // Same lookup as GetCurPetSkill, giving 0 when no row matches.
        int level = GetPetLevel(GetCurPet());
        PetXmlData data = ConfigManager.Instance.GetPetConfig(GetCurPet(), level);
        if (data != null)
            return data.skillValue;
        return 0;
    }

    //获取宠物孵化价格
    public static int GetPetNeedApple(int index)
    {
        // The cost comes from the row for the pet's present level, so it changes as the pet levels
        // up.
        int level = Pet_Manager.GetPetLevel(index);
        PetXmlData data = ConfigManager.Instance.GetPetConfig(index, level);
        if (data != null)
            return data.needApple;
        return 0;
    }

    //获取宠物当前经验值
    public static int GetPetCurExp(int index)
    {
        // Experience uses the PetLevel enum name as its key, which is a different key from the
        // level itself (that one uses petName).
        return PlayerPrefs.GetInt(((PetLevel)(index)).ToString());
    }

    public static int GetPetNeedExp(int index)
    {
        int level = Pet_Manager.GetPetLevel(index);
        PetXmlData data = ConfigManager.Instance.GetPetConfig(index, level);
        if (data != null)
            return data.needExp;
        return 0;
    }

    //宠物升级
    public static bool PetLevelUP(int index, int addExp)
    {
        int curExp = PlayerPrefs.GetInt(((PetLevel)(index)).ToString());
        curExp += addExp;    //小狗经验加addExp，

        // The threshold is read before the level rises, so it is the one for the level being left.
        int needExp = GetPetNeedExp(index);
        int level = GetPetLevel(index);

        // On level-up, the leftover experience is kept toward the next level.
        if (curExp >= needExp)   //大于狗狗所需最小值，升级
        {
            // ++level both stores the new level and keeps it in level for the check below.
            SetPetLevel(index, ++level);

            // Reaching level 3 keeps the whole total instead of subtracting: with needExp 100 and
            // curExp 130, a pet going to level 2 keeps 30, but a pet going to level 3 keeps 130.
            if (level != 3)
                curExp -= needExp;
            PlayerPrefs.SetInt(((PetLevel)(index)).ToString(), curExp);

            // expValue carries the outcome to the caller; needEXP is read again for the new level.
            expValue.cupEXP = curExp;
            expValue.needEXP = GetPetNeedExp(index);
            return true;
        }
        else
        {
            PlayerPrefs.SetInt(((PetLevel)(index)).ToString(), curExp);
            expValue.cupEXP = curExp;
            expValue.needEXP = needExp;
        }
        return false;
    }

    public static int GetCurPet()
    {
        // Unset reads as 0; pet_Item.setCurPet writes 0 to dismiss the current pet.
        return PlayerPrefs.GetInt("curPetID");
    }

    public static void SetCurPet(int index)
    {
        PlayerPrefs.SetInt("curPetID", index);
    }

    public static PetReward findRewardInfo(int index)
    {
        int level = GetPetLevel(index);
        // Reward ids are laid out three per pet starting at pet 1, e.g. pet 2 at level 1 gives
        // (2-1)*3+1 = 4.
        int id = (index - 1) * 3 + level;
        int result = 24;
        // Scans the first 24 entries and keeps the last match; when nothing matches, result stays
        // 24.
        for (int i = 0; i < 24; i++)
        {
            if (petReward[i].id == id)
            {
                result = i;
            }
        }
        return petReward[result];
    }

    public static Exp expValue = new Exp();

    public static int GetPetUnlockNum()
    {
        int num = 0;
        // Only ids 1 to 8 are counted; a pet counts once its level is above 0.
        for (int i = 1; i <= 8; i++)
        {
            if(GetPetLevel(i) > 0)
            {
                num++;
            }
        }
        return num;
    }

    public static List<PetXmlData> GetPetWithSearchLevel(int level)
    {
        List<PetXmlData> list = new List<PetXmlData>();
        foreach (PetXmlData item in ConfigManager.Instance.petXmlDataDict.Values)
        {
            // Picks rows whose level equals that pet's stored level, and then narrows them by
            // searchLevel.
            if (item.searchLevel == level && GetPetLevel(item.petId) == item.level)
            {
                list.Add(item);
            }
        }
        return list;
    }

    public static List<PetXmlData> GetPetList()
    {
        List<PetXmlData> list = new List<PetXmlData>();
        foreach (PetXmlData item in ConfigManager.Instance.petXmlDataDict.Values)
        {
            if (GetPetLevel(item.petId) == item.level)
            {
                list.Add(item);
            }
        }
        return list;
    }

    public static PetGridStat GetGridStat(int id)
    {
        // searchFinish needs both flags; started alone means searching; any other combination,
        // including finish without start, is normal.
        if(DataUtil.GetBool("isSearchStartd" + id) && DataUtil.GetBool("isSearchFinish" + id))
        {
            return PetGridStat.searchFinish;
        }
        else if(DataUtil.GetBool("isSearchStartd" + id) && !DataUtil.GetBool("isSearchFinish" + id))
        {
            return PetGridStat.searching;
        }
        else
        {
            return PetGridStat.normal;
        }
    }

    public static void SetGridStat(int id, PetGridStat stat)
    {
        // Writes both flags together so GetGridStat reads back the same state; any other stat
        // clears both.
        if(stat == PetGridStat.searching)
        {
            DataUtil.SetBool("isSearchStartd" + id, true);
            DataUtil.SetBool("isSearchFinish" + id, false);

        }
        else if(stat == PetGridStat.searchFinish)
        {
            DataUtil.SetBool("isSearchStartd" + id, true);
            DataUtil.SetBool("isSearchFinish" + id, true);
        }
        else
        {
            DataUtil.SetBool("isSearchStartd" + id, false);
            DataUtil.SetBool("isSearchFinish" + id, false);
        }
    }
}
