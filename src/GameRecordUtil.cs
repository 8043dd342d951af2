using System;
using UnityEngine;

/// <summary>
/// The player's save over PlayerPrefs: currencies, hero levels (0 = locked), mission stars and
/// flags, worlds, player level and sound. Every write is queued in DoRecord to be flushed to disk.
/// </summary>
public static class GameRecordUtil
{
	private const string CurrencyKey = "Currency_";
	private const string RoleLevelKey = "RoleLevel_";
	private const string MissionStarKey = "MissionStar_";
	private const string MissionPassKey = "MissionPass_";
	private const string MissionOpenKey = "MissionOpen_";
	private const string PassWorldKey = "PassWorld_";
	private const string PetShowKey = "PetShow_";

	private static float musicVolumn = 1f;
	private static float effectVolumn = 1f;

	/// <summary>
	/// Raised with the new value whenever MusicVolumn is set.
	/// </summary>
	public static event Action<float> MusicEvent;

	public static float MusicVolumn
	{
		get { return musicVolumn; }
		set
		{
			musicVolumn = value;
			if (MusicEvent != null)
			{
				MusicEvent(value);
			}
		}
	}

	public static float EffectVolumn
	{
		get { return effectVolumn; }
		set { effectVolumn = value; }
	}

	/// <summary>
	/// A save without RoleID is a first run: hero 1 is opened and chosen.
	/// </summary>
	private static void CheckFirstRun()
	{
		if (!PlayerPrefs.HasKey(GameRecordKey.RoleID))
		{
			Write(GameRecordKey.RoleID, 1);
			if (PlayerPrefs.GetInt(RoleLevelKey + 1) < 1)
			{
				Write(RoleLevelKey + 1, 1);
			}
		}
	}

	private static void Write(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		DoRecord.Add();
	}

	public static int GetInt(string key)
	{
		CheckFirstRun();
		return PlayerPrefs.GetInt(key);
	}

	public static void SetInt(string key, int value)
	{
		CheckFirstRun();
		Write(key, value);
	}

	#region heroes
	public static int GetRoleLevel(int roleId)
	{
		CheckFirstRun();
		return PlayerPrefs.GetInt(RoleLevelKey + roleId);
	}

	public static void SetRoleLevel(int roleId, int level)
	{
		CheckFirstRun();
		Write(RoleLevelKey + roleId, level);
	}

	public static void AddRoleLevel(int roleId, int delta)
	{
		SetRoleLevel(roleId, GetRoleLevel(roleId) + delta);
	}

	public static bool IsRoleOpen(int roleId)
	{
		return GetRoleLevel(roleId) >= 1;
	}

	public static bool IsHasRoleLevelMoreThan2()
	{
		for (int i = 1; i <= ConfigManager.Instance.RoleCount; i++)
		{
			if (GetRoleLevel(i) > 2)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region currency
	public static int GetCurrency(UICurrencyType type)
	{
		return PlayerPrefs.GetInt(CurrencyKey + type);
	}

	/// <summary>
	/// delta may be negative; reason is only a log tag.
	/// </summary>
	public static void AddCurrency(UICurrencyType type, int delta, UICurrencyType reason = UICurrencyType.None)
	{
		Write(CurrencyKey + type, GetCurrency(type) + delta);
		if (reason != UICurrencyType.None)
		{
			Debug.Log("currency " + type + " " + delta + " (" + reason + ")");
		}
	}

	/// <summary>
	/// Refuses and changes nothing when the balance is short.
	/// </summary>
	public static bool CostCurrency(UICurrencyType type, int amount, UICurrencyType reason = UICurrencyType.None)
	{
		if (GetCurrency(type) < amount)
		{
			return false;
		}
		AddCurrency(type, -amount, reason);
		return true;
	}

	/// <summary>
	/// Opens the currency pack popup (CurrencyBuyPanel_2) above the other popups with the coin packs
	/// for Coin, else the diamond packs; callers set its preWindow right after. What the two flags
	/// mean is not visible in the callers.
	/// </summary>
	public static void BuyCurrency(UICurrencyType type, int amount, bool flag, bool flag2 = true)
	{
		Debug.Log("buy currency " + type + " x" + amount);
		UIManager.instance.ShowPanel("CurrencyBuyPanel_2", 1200).GetComponent<CurrencyBuyPanel_2>().SetPack(type);
	}
	#endregion

	#region missions
	public static int GetMissionStar(int mission)
	{
		return PlayerPrefs.GetInt(MissionStarKey + mission);
	}

	/// <summary>
	/// Marks the mission passed and keeps the best star count.
	/// </summary>
	public static void SetMissionPass(int mission, int stars)
	{
		Write(MissionPassKey + mission, 1);
		if (stars > GetMissionStar(mission))
		{
			Write(MissionStarKey + mission, stars);
		}
	}

	public static bool IsMissionPass(int mission)
	{
		return PlayerPrefs.GetInt(MissionPassKey + mission) == 1;
	}

	public static bool IsMissionOpen(int mission)
	{
		return PlayerPrefs.GetInt(MissionOpenKey + mission) == 1;
	}

	public static void SetMissionOpen(int mission)
	{
		Write(MissionOpenKey + mission, 1);
	}

	public static int GetTotalMissionStar()
	{
		int total = 0;
		for (int i = 1; i <= ConfigManager.Instance.LevelSize; i++)
		{
			total += GetMissionStar(i);
		}
		return total;
	}
	#endregion

	#region worlds
	public static bool GetPassWorld(int world)
	{
		return PlayerPrefs.GetInt(PassWorldKey + world) == 1;
	}

	public static void SetPassWorld(int world, bool pass = true)
	{
		Write(PassWorldKey + world, pass ? 1 : 0);
	}

	/// <summary>
	/// True once the world's egg has been opened.
	/// </summary>
	public static bool GetPetShow(int world)
	{
		return PlayerPrefs.GetInt(PetShowKey + world) == 1;
	}

	public static void SetPetShow(int world)
	{
		Write(PetShowKey + world, 1);
	}
	#endregion

	public static void AddPlayLevel()
	{
		SetInt("PlayerLevel", GetInt("PlayerLevel") + 1);
	}
}
