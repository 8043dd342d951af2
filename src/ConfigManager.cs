/*
 * Reads every config table once, when the singleton is built, from JSON text assets parsed by
 * LitJson into typed arrays. It then indexes those arrays by id into dictionaries, or keeps them
 * as lists. Lookups go through Find, which gives null for an unknown id instead of throwing. Load
 * also copies three values from the define table into GameDefine statics and splits the lottery
 * rows into three tier lists.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Config tables, read once from the JSON files under Resources/config into the classes of
/// CostConfig and Pet_XMLData. IsLoaded turns true when every table is in.
/// </summary>
public class ConfigManager : ZPStudio.TSingleton<ConfigManager>
{
	private const string ConfigPath = "config/";

	public bool IsLoaded;

	public List<LotteryData> Juniorlottery = new List<LotteryData>();
	public List<LotteryData> Secondarylottery = new List<LotteryData>();
	public List<LotteryData> Seniorlottery = new List<LotteryData>();

	// Pet rows by PetXmlData.id; one row per pet and level (0 = not owned yet).
	public Dictionary<int, PetXmlData> petXmlDataDict = new Dictionary<int, PetXmlData>();

	private Dictionary<int, HeroData> heroes = new Dictionary<int, HeroData>();
	private Dictionary<int, HeroLevelConfig> heroLevels = new Dictionary<int, HeroLevelConfig>();
	private Dictionary<int, LevelData> levels = new Dictionary<int, LevelData>();
	private Dictionary<int, GameLevelData> gameLevels = new Dictionary<int, GameLevelData>();
	private Dictionary<int, TaskConfig> tasks = new Dictionary<int, TaskConfig>();
	private List<ToolsData> goods = new List<ToolsData>();
	private List<SuggestsConfig> suggests = new List<SuggestsConfig>();
	private Dictionary<int, PayCost> payCosts = new Dictionary<int, PayCost>();
	// Keyed by PetSearch.level, which holds the pet id the hunt belongs to.
	private Dictionary<int, PetSearch> petSearches = new Dictionary<int, PetSearch>();

	public int RoleCount { get { return heroes.Count; } }
	public int RoleMaxLevel { get; private set; }
	public int LevelSize { get { return levels.Count; } }

	/// <summary>
	/// All file reading happens here, synchronously. An exception thrown inside Load leaves the
	/// constructor unfinished.
	/// </summary>
	public ConfigManager()
	{
		Load();
	}

	private void Load()
	{
		// Dictionary.Add throws on a repeated key, so two rows with the same id stop the whole
		// load. IsLoaded then stays false.
		foreach (HeroData row in Read<HeroData>("heroes")) heroes.Add(row.heroId, row);
		foreach (HeroLevelConfig row in Read<HeroLevelConfig>("herolevels"))
		{
			heroLevels.Add(row.level, row);
			// This is the highest level number in the table, not the row count. Levels 1 to 5 give
			// 5, and an empty table leaves it at 0.
			RoleMaxLevel = Mathf.Max(RoleMaxLevel, row.level);
		}
		foreach (LevelData row in Read<LevelData>("levels")) levels.Add(row.id, row);
		foreach (GameLevelData row in Read<GameLevelData>("gamelevels")) gameLevels.Add(row.id, row);
		foreach (TaskConfig row in Read<TaskConfig>("tasks")) tasks.Add(row.id, row);
		goods.AddRange(Read<ToolsData>("tools"));
		suggests.AddRange(Read<SuggestsConfig>("suggests"));
		foreach (PayCost row in Read<PayCost>("paycost")) payCosts.Add(row.id, row);
		// LotteryData.prop is the tier: 1 junior, 2 secondary, 3 senior (LotteryUI.LotteryType).
		foreach (LotteryData row in Read<LotteryData>("lottery"))
		{
			// Rows whose prop is not 1, 2 or 3 are dropped.
			if (row.prop == 1) Juniorlottery.Add(row);
			else if (row.prop == 2) Secondarylottery.Add(row);
			else if (row.prop == 3) Seniorlottery.Add(row);
		}
		foreach (PetXmlData row in Read<PetXmlData>("pets")) petXmlDataDict.Add(row.id, row);
		foreach (PetSearch row in Read<PetSearch>("petsearch")) petSearches.Add(row.level, row);

		// define must be a JSON object holding these keys. A JsonData cast to int or string throws
		// when the stored type differs.
		JsonData define = JsonMapper.ToObject(ReadText("define"));
		GameDefine.DeadCost = (int)define["DeadCost"];
		GameDefine.LockCost = (int)define["LockCost"];
		// Enum.Parse is case-sensitive and throws on a name that PayMethod lacks.
		GameDefine.lockPan = (PayMethod)Enum.Parse(typeof(PayMethod), (string)define["lockPan"]);

		IsLoaded = true;
	}

	private static string ReadText(string table)
	{
		// A missing asset makes the as-cast yield null, so the next line throws
		// NullReferenceException.
		TextAsset asset = Resources.Load(ConfigPath + table, typeof(TextAsset)) as TextAsset;
		return asset.text;
	}

	private static T[] Read<T>(string table)
	{
		return JsonMapper.ToObject<T[]>(ReadText(table));
	}

	private static V Find<V>(Dictionary<int, V> table, int id) where V : class
	{
		V row;
		// When the id is absent, TryGetValue sets row to its default, null. That is how every
		// lookup here returns null.
		table.TryGetValue(id, out row);
		return row;
	}

	#region heroes
	/// <summary>
	/// heroId is the 1-based RoleID.
	/// </summary>
	public HeroData GetHeroConfig(int heroId)
	{
		return Find(heroes, heroId);
	}

	public Dictionary<int, HeroData> GetHeroConfig()
	{
		// The live cached dictionary is returned, so a caller that changes it changes the config
		// for everyone.
		return heroes;
	}

	/// <summary>
	/// null for level 0 (locked).
	/// </summary>
	public HeroLevelConfig GetHeroLevelConfig(int level)
	{
		return Find(heroLevels, level);
	}
	#endregion

	#region levels
	public LevelData GetLevelConfig(int missionId)
	{
		return Find(levels, missionId);
	}

	/// <summary>
	/// null when the mission has no task.
	/// </summary>
	public TaskConfig GetTaskConfig(int missionId)
	{
		LevelData level = GetLevelConfig(missionId);
		// Null when either the mission or its taskId has no row.
		return level == null ? null : Find(tasks, level.taskId);
	}

	public Dictionary<int, GameLevelData> GetGameLevelsConfig()
	{
		return gameLevels;
	}
	#endregion

	#region shop
	public List<SuggestsConfig> GetSuggestGoodsList()
	{
		return suggests;
	}

	public SuggestsConfig GetSuggestsConfig(int id)
	{
		// A linear scan that returns the first row with that id, or null.
		return suggests.Find(s => s.id == id);
	}

	public List<ToolsData> GetGoodsList()
	{
		return goods;
	}

	public PayCost GetPayConfig(ChargeID id)
	{
		// The enum is cast to its number, so for example Pet_EMO looks up row 35.
		return Find(payCosts, (int)id);
	}
	#endregion

	#region pets
	/// <summary>
	/// null when the pet has no row for that level.
	/// </summary>
	public PetXmlData GetPetConfig(int petId, int level)
	{
		// The dictionary is keyed by row id, not pet id, so every row is scanned. The first row
		// matching both petId and level wins.
		foreach (PetXmlData row in petXmlDataDict.Values)
		{
			if (row.petId == petId && row.level == level)
			{
				return row;
			}
		}
		return null;
	}

	public PetSearch GetPetSearchConfig(int petId)
	{
		return Find(petSearches, petId);
	}
	#endregion
}
