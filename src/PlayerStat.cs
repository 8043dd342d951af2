using System;
using UnityEngine;

/// <summary>
/// Counters of the current run (TmpRecordMgr.playerStat). Each capitalised/lower-case pair is one
/// value; every counter change raises statEvent.
/// </summary>
public class PlayerStat
{
	public event Action statEvent;

	public float gameTime;
	// Score multiplier at level end.
	public float pointIncrease = 1f;

	private int m_score, m_coin, m_enemy, m_nutCount, m_apple, m_orange, m_banana, m_waterMelon, m_chest;

	public float GameTime { get { return gameTime; } set { gameTime = value; } }

	public int Score { get { return m_score; } set { Set(ref m_score, value); } }
	public int Coin { get { return m_coin; } set { Set(ref m_coin, value); } }
	public int Enemy { get { return m_enemy; } set { Set(ref m_enemy, value); } }
	public int NutCount { get { return m_nutCount; } set { Set(ref m_nutCount, value); } }
	public int Apple { get { return m_apple; } set { Set(ref m_apple, value); } }
	public int Orange { get { return m_orange; } set { Set(ref m_orange, value); } }
	public int Banana { get { return m_banana; } set { Set(ref m_banana, value); } }
	public int WaterMelon { get { return m_waterMelon; } set { Set(ref m_waterMelon, value); } }
	public int Chest { get { return m_chest; } set { Set(ref m_chest, value); } }

	public int coin { get { return Coin; } set { Coin = value; } }
	public int enemy { get { return Enemy; } set { Enemy = value; } }

	/// <summary>
	/// Clears the counters for a run that starts now. Subscribers stay, and are not called: the
	/// level's UI does not exist yet.
	/// </summary>
	public void Clear()
	{
		m_score = m_coin = m_enemy = m_nutCount = m_apple = m_orange = m_banana = m_waterMelon = m_chest = 0;
		pointIncrease = 1f;
		gameTime = Time.time;
	}

	private void Set(ref int field, int value)
	{
		if (field == value)
		{
			return;
		}
		field = value;
		if (statEvent != null)
		{
			statEvent();
		}
	}
}
