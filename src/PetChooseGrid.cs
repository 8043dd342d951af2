/*
 * Drives one pet cell in the pet list. SetGridData binds a PetXmlData record and sets the sprite,
 * the chosen flag and the not-owned overlay. FixedUpdate then polls Pet_Manager's grid state on
 * every physics tick to enlarge the cell while it is Pet_Panel.self's shown pet and to run the
 * search countdown. OnSearchStart stores the start time in PlayerPrefs under a per-index key. The
 * state moves to searchFinish when that time runs out or OnSpeedUp is paid for, and OnSearchFinish
 * then opens the lottery panel.
 */
using UnityEngine;
using System;

public class PetChooseGrid : MonoBehaviour 
{
	public GameObject mHighLightObject = null;
	public GameObject foreGround = null;
	public GameObject chooseFlagSprite;
	public UISprite searchProcessSprite;
	public GameObject searchFinishSprite;
	
	public GameObject child;
	public UISprite petImage;
	public UILabel timeLabel;
	private PetXmlData petData;
	/// <summary>
	/// Sprite names indexed by pet id minus one, so ids 1 to 8 map to the eight entries.
	/// </summary>
	public static string[] petName = new string[8]{"huli","emo","mao","lion","zhu","gou","xiongmao","tuzi"};
	public int index;
	private float leaveSecond = 0;
	public GameObject noPet;
	/// <summary>
	/// Search duration in seconds, 600 until SetGridData replaces it with this pet's configured
	/// coolTime.
	/// </summary>
	private float totalSecond = 600f;
	public void Awake()
	{
	}
	public void OnDestroy()
	{
	}
	void FixedUpdate()
	{
		// Scale doubles as the selection state: a normal-size cell that is now shown gets
		// enlarged, and an enlarged cell no longer shown is reset, so SetChoosen runs only on a
		// change.
		if(gameObject.transform.localScale == Vector3.one && index == Pet_Panel.self.petShowIndex)
		{
			SetChoosen(true);
		}else if(gameObject.transform.localScale != Vector3.one && index != Pet_Panel.self.petShowIndex)
		{
			SetChoosen(false);
		}
		if(Pet_Manager.GetGridStat(index) != PetGridStat.normal)
		{
			if(Pet_Manager.GetGridStat(index) == PetGridStat.searching && !isSearchEnd())
			{
				// Remaining seconds are the duration minus the seconds since the stored start;
				// with 600 and 150 elapsed this gives 450, shown as 07:30 with a fill of 0.25.
				leaveSecond = totalSecond - returnTimeSub(PlayerPrefs.GetString("isSearchTime"+index.ToString()));
				timeLabel.text = formatTime((int)leaveSecond);
				searchFinishSprite.gameObject.SetActive(false);
				searchProcessSprite.fillAmount = 1-(leaveSecond/totalSecond);
				if(Pet_Panel.self.petShowIndex == index)
				{
					Pet_Panel.self.timeContent.SetActive(true);
					Pet_Panel.self.timeLabel.text = timeLabel.text;
				}
			}
			// isSearchEnd is also true for searchFinish itself, so while that state lasts these
			// finish visuals and UpdateUIButton run again on every tick until OnSetNormal resets
			// the state.
			if(isSearchEnd())
			{
				leaveSecond = totalSecond;
				timeLabel.text = "";
				Pet_Manager.SetGridStat(index,PetGridStat.searchFinish);
				Pet_Panel.self.UpdateUIButton();
				searchFinishSprite.gameObject.SetActive(true);
				searchProcessSprite.gameObject.SetActive(false);

				if(Pet_Panel.self.petShowIndex == index)
				{
					Pet_Panel.self.timeContent.SetActive(false);
					Pet_Panel.self.timeLabel.text = "";
				}
			}
		}else
		{
			timeLabel.text = "";
			searchFinishSprite.gameObject.SetActive(false);
			searchProcessSprite.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// 设置grid基本信息
	/// </summary>
	/// <param name="gridData">Grid data.</param>
	public void SetGridData(PetXmlData gridData)
	{
		this.petData = gridData;
		gameObject.name="pet"+gridData.petId;
		index = gridData.petId;
		// Index must lie in 1 to 8, or the array lookup throws.
		petImage.spriteName = petName[index-1];
		petImage.MakePixelPerfect();
		chooseFlagSprite.SetActive(Pet_Manager.GetCurPet()==index);
		SetPetHaveFlag();
		// Config supplies the duration, so isSearchEnd and the countdown compare against the same
		// value.
		totalSecond = ConfigManager.Instance.GetPetSearchConfig(index).coolTime;
	}

	public void ClearGridData()
	{

	}
	// 设置是否选中
	public void SetChoosen(bool vis)
	{
		gameObject.transform.localScale = vis?new Vector3(1.15f,1.15f,1.15f):Vector3.one;
		foreGround.SetActive (vis);
	}
	/// <summary>
	/// 设置宠物拥有标识，处于没有的状态置灰，否则正常显示
	/// </summary>
	public void SetPetHaveFlag()
	{
		noPet.SetActive(Pet_Manager.GetPetLevel(index)==0);
	}
	/// <summary>
	/// Raises the click event.
	/// </summary>
	public void OnClick()
	{
		Pet_Panel.self.petShowIndex = index;
		Debug.Log("On click");
		Pet_Panel.self.OnChangePet(petData);
	}
	/// <summary>
	/// Raises the drag event.
	/// </summary>
	/// <param name="delta">Delta.</param>
	public void OnDrag(Vector2 delta)
	{
	}
	/// <summary>
	/// 开始寻宝
	/// </summary>
	public void OnSearchStart()
	{
		searchProcessSprite.gameObject.SetActive(true);
		// The start time is written with DateTime.ToString and read back with DateTime.Parse, both
		// under the current culture.
		PlayerPrefs.SetString("isSearchTime"+index.ToString(),System.DateTime.Now.ToString());
		Pet_Manager.SetGridStat(index,PetGridStat.searching);
		Pet_Panel.self.UpdateUIButton();
	}
	/// <summary>
	/// 判断寻宝是否结束
	/// </summary>
	/// <returns><c>true</c>, 寻宝结束 <c>false</c> 未结束.</returns>
	public bool isSearchEnd()
	{
		// Any state other than searching and normal counts as finished, and a missing timestamp
		// does too.
		if(Pet_Manager.GetGridStat(index) != PetGridStat.searching && Pet_Manager.GetGridStat(index) != PetGridStat.normal)
		{
			return true;
		}
		if(PlayerPrefs.GetString("isSearchTime"+index.ToString()) == string.Empty)
		{
			return true;
		}
		DateTime curDate = DateTime.Parse(PlayerPrefs.GetString("isSearchTime"+index.ToString()));
		double sub = DateTime.Now.Subtract(curDate).TotalSeconds;
		// Elapsed seconds are truncated before the comparison, so with 600 the search ends once
		// 601 whole seconds have passed.
		return (int)sub > totalSecond;
	}
	/// <summary>
	/// 加速找宝
	/// </summary>
	public void OnSpeedUp()
	{
		int curDiamond = GameRecordUtil.GetCurrency (UICurrencyType.Diamond);
		// Paying 5 diamonds jumps straight to searchFinish, and the next FixedUpdate applies the
		// finish visuals because isSearchEnd is true for that state.
		if(curDiamond >= 5)
		{
			GameRecordUtil.AddCurrency(UICurrencyType.Diamond,-5,UICurrencyType.PetXunBaoJiaSu);
			Pet_Manager.SetGridStat(index,PetGridStat.searchFinish);
			Pet_Panel.self.UpdateCoinNum();
		}else
		{
			//跳转到充值界面
			GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
		}
	}
	/// <summary>
	/// 结束寻宝搜索
	/// </summary>
	public void OnSearchFinish()
	{
		GameObject goLotteryPanelTemp = UIManager.instance.ShowPanel("Panel_Lottery",1000);
		LotteryUI lottery = goLotteryPanelTemp.GetComponent<LotteryUI>();
		lottery.preGrid = this;
		// preGrid lets the lottery refer back to this cell, and searchLevel is cast directly to
		// the lottery type.
		lottery.InitConfig((LotteryUI.LotteryType)petData.searchLevel);
		UIManager.instance.HidePanel("Pet_Panel",false);
		

	}
	/// <summary>
	/// 喂养升级
	/// </summary>
	public void OnLevelUP(int exp)
	{

		// petData moves to the next level's config only when the pet levelled up and that config
		// exists; otherwise the panel is refreshed with the current data.
		bool isLevelUp = Pet_Manager.PetLevelUP(index,exp);
		PetHatchPanel.self.UpdateUI(index,isLevelUp);
		if(isLevelUp)
		{
			PetXmlData levelData = ConfigManager.Instance.GetPetConfig(index,Pet_Manager.GetPetLevel(index));
			if(levelData != null)
			{
				petData = levelData;
				Pet_Panel.self.OnChangePet(petData,true);
			}else
			{
				Pet_Panel.self.UpdateUI(petData);
			}
		}else
		{
			Pet_Panel.self.UpdateUI(petData);
		}

	}

	public void OnSetNormal()
	{
		Pet_Manager.SetGridStat(index,PetGridStat.normal);
	}

	/// <summary>
	/// Splits the value into minutes and remainder, each padded to two digits, so 125 gives 02:05.
	/// </summary>
	string formatTime(int second)
	{
		int minute = second/60;
		second = second - (minute*60);
		return getTwoLength(minute)+":"+getTwoLength(second);
	}

	static string getTwoLength(int data)
	{
		if(data < 10)
		{
			return "0"+data;
		}else
		{
			return ""+data;
		}
	}
	/// <summary>
	/// Whole seconds since the parsed time string, truncated toward zero.
	/// </summary>
	public int returnTimeSub(string time)
	{
		DateTime curDate = DateTime.Parse(time);
		double sub = DateTime.Now.Subtract(curDate).TotalSeconds;
		return (int)sub;
	}

}
