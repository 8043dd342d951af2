using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the current run; nothing here is saved.
/// </summary>
public class TmpRecordMgr : ZPStudio.TSingleton<TmpRecordMgr>
{
	// 1-based mission being played.
	public int CurrentMission;
	public bool isOverNext;
	public bool CanPopBuyRoleUI;

	public int Star;
	public int Honey;
	public int RescuePet;
	// Revives bought in this run; indexes the revive price list.
	public int ReliveCount;
	// RoleID before a skin pickup changed it.
	public int OldRoleId;

	public PlayerStat playerStat = new PlayerStat();

	// Items used up in this run, by item id.
	private Dictionary<int, int> costItems = new Dictionary<int, int>();

	/// <summary>
	/// Starts a run of the mission: clears the counters and starts the clock.
	/// </summary>
	public void Reset(int missionId)
	{
		CurrentMission = missionId;
		Star = 0;
		Honey = 0;
		RescuePet = 0;
		ReliveCount = 0;
		costItems.Clear();
		playerStat.Clear();
	}

	public void AddCostItem(int itemId, int count)
	{
		int old;
		costItems.TryGetValue(itemId, out old);
		costItems[itemId] = old + count;
	}

	/// <summary>
	/// Type 1: survive need seconds; type 2: collect need honey; type 3: rescue need pets.
	/// A mission without a task has nothing to complete.
	/// </summary>
	public bool isTaskComplete()
	{
		TaskConfig task = ConfigManager.Instance.GetTaskConfig(CurrentMission);
		if (task == null)
		{
			return false;
		}
		switch (task.type)
		{
			case 1:
				return Time.time - playerStat.GameTime >= task.need;
			case 2:
				return Honey >= task.need;
			case 3:
				return RescuePet >= task.need;
		}
		return false;
	}
}
