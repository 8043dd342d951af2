/*
 * Runs the pet screen, exposing itself through the static self so grid cells can read petShowIndex
 * and write the shared time label. It shows the selected pet's model and stats and switches the
 * action buttons by the pet's level and its search state in Pet_Manager. OnEnable selects pet 1 on
 * first open and builds the cells once. OnChangePet swaps the model and refreshes text, buttons
 * and the speech bubble. The button handlers forward to the cell at position petShowIndex-1 in the
 * creator's list.
 */
using UnityEngine;
using System;
using ZPStudio;

/// <summary>
/// Model prefabs for one pet by level: OnChangePet uses level1 for level 0 or 1, level2 for level
/// 2, and level3 for anything higher.
/// </summary>
[System.Serializable]
public class PetStruct
{
	public GameObject level0;
	public GameObject level1;
	public GameObject level2;
	public GameObject level3;
}

public class Pet_Panel : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened panel.
	/// </summary>
	public static Pet_Panel self;
	
	public PetStruct[] petFbx;
	public UILabel appleLabel;
	public UILabel coinLabel;
	public UILabel diamondsLabel;
	public GameObject scrollview;
	public GameObject left;
	public GameObject right;
	public bool isApplePay;
	public UILabel petName;
	public UILabel petSearchLevel;
	public UILabel petExpNum;
	public UISprite petExpProcess;
	public UILabel petSkillDescript;
	/// <summary>
	/// Selected pet id, starting at 1; 0 means nothing is selected yet and makes UpdateUIButton
	/// return early.
	/// </summary>
	public int petShowIndex;
	/// <summary>
	/// Id of the pet whose model is on display; OnChangePet returns early when it equals the new
	/// id, unless forced.
	/// </summary>
	private int curShowIndex;

	public GameObject petConcent;
	private GameObject pet;                          	//模型
	public GameObject buttonXunBao;                  	//寻宝按钮
	public GameObject buttonJiaSu;                  	//加速按钮
	public GameObject buttonHuoDe;                  	//领取按钮
	public GameObject buttonWeiYang;                 	//喂养按钮
	public GameObject buttonGouMai;                 	//购买按钮
	public GameObject buttonZhaoHuan;               	//召唤按钮
	public GameObject butttonZhanHuanDisable;       	//已召唤按钮
	public GameObject diamondSprite;
	public UILabel diamondNum;
	/// <summary>
	/// Price per pet, indexed by id minus one. OnBuyPet treats values under 100 as a ChargeID for a
	/// payment and larger values as a coin price.
	/// </summary>
	private int[] petValue = new int[8]{2000, 35, 36, 38, 37, 6000, 39 , 40};
	private PetChooseGridCreator pc;

	public GameObject timeContent;
	public UILabel timeLabel;
	public GameObject dialogContent;
	public UILabel dialogLabel;
	public UILabel levelLabel;
	
	/// <summary>
	/// Seconds since the speech bubble appeared; -1 stops the timer until OnChangePet resets it to
	/// 0.
	/// </summary>
	private float showPetTime = 0f;
	// Use this for initialization
	void Awake()
	{
		self = this;
		petShowIndex = 0;
		pc = scrollview.GetComponent<PetChooseGridCreator>();
	}
	void Start()
	{
		
	}
	void OnEnable()
	{
		// On the first enable pet 1 is shown at its stored level before any cell exists; later
		// enables keep the previous selection.
		if(petShowIndex == 0)
		{
			//打开界面的时候当前选中id为0则设置为显示找回
			Debug.Log(""+Pet_Manager.GetPetLevel(1));
			PetXmlData data = ConfigManager.Instance.GetPetConfig(1,Pet_Manager.GetPetLevel(1));
			petShowIndex = 1;
			OnChangePet(data,false);
		}
		
		// Cells are built only while the list is empty, so reopening the panel reuses them.
		if(pc.GetList().Count == 0)
		{
			pc.CreateGrids();
		}
		
		// Needs a model from an earlier OnChangePet, since pet starts null.
		if(pet.GetComponent <Animation>() != null){
			pet.GetComponent <Animation>().Play ("stand");
		}
		UpdateCoinNum();
	}

	// Update is called once per frame
	void Update()
	{
		//按esc按键返回
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			GameObject applePayPanel = UIManager.instance.GetPanel ("apple_pay_panel");
			GameObject petHatchPanel = UIManager.instance.GetPanel ("PetHatchPanel");
			GameObject lotteryPanel = UIManager.instance.GetPanel ("Panel_Lottery");
			GameObject currencyBuyPanel = UIManager.instance.GetPanel ("CurrencyBuyPanel_2");


			// Escape closes the panel only when none of the four overlay panels is open; each
			// empty branch leaves the key to that overlay.
			if (applePayPanel != null && applePayPanel.activeSelf) {
			} else if (petHatchPanel != null && petHatchPanel.activeSelf) {
			} else if (lotteryPanel != null && lotteryPanel.activeSelf) {
			} else if (currencyBuyPanel != null && currencyBuyPanel.activeSelf) {
			} else {
				OnBack ();
				return;
			}
		}
		// The bubble hides from 4 s on, and at 6 s UpdatePetHatchDialog may show the hunger
		// message; the timer then parks at -1, so each step runs once per pet change.
		if(showPetTime < 6f && showPetTime >= 0f)
		{
			showPetTime += Time.deltaTime;
		}
		if( showPetTime >= 4f)
		{
			DestoryPetDialog();
		}
		if(showPetTime >= 6f)
		{
			UpdatePetHatchDialog();
			showPetTime = -1f;
		}
	}
	

	/*
	 * datafind:宠物数据
	**/
	public void OnChangePet(PetXmlData data,bool mustUpdate = false)
	{
		// mustUpdate forces a rebuild for the same pet, which OnLevelUP uses to swap the model
		// after a level change.
		if(curShowIndex == data.petId && !mustUpdate)
		{
			return;
		}
		petName.text = data.name;
		petSearchLevel.text = data.searchLevel == 1?"Primary pet":(data.searchLevel == 2?"Intermediate pet":"Senior pet");
		petSkillDescript.text = data.skill;

		if(Pet_Manager.GetGridStat(data.petId) == PetGridStat.searching)
		{
			timeContent.SetActive(true);
		}else
		{
			timeContent.SetActive(false);
		}
		if(data.petId == 1 || data.petId == 7 || data.petId == 2)
		{
			petConcent.transform.localScale = new Vector3(600f,600f,600f);

		}else
		{
			petConcent.transform.localScale = new Vector3(60000f,60000f,60000f);
		}

		//删除之前已经创建过的宠物模型
		if (pet != null)
		{
			// DestroyImmediate removes the old model at once, so only the new one sits under
			// petConcent.
			DestroyImmediate(pet.gameObject);
		}
		// The level is read for petShowIndex while the prefab row comes from data.petId; the
		// callers shown set petShowIndex to that id beforehand.
		int level = Pet_Manager.GetPetLevel(petShowIndex);
		//释放模型
		if(level == 1 ||level == 0)
		{
			pet = NGUITools.AddChild(petConcent, petFbx[data.petId - 1].level1);
		}else if(level == 2)
		{
			pet = NGUITools.AddChild(petConcent, petFbx[data.petId - 1].level2);
		}else
		{
			pet = NGUITools.AddChild(petConcent, petFbx[data.petId - 1].level3);
		}
		if(pet != null)
		{
			Debug.Log(pet.gameObject.name);
		}

		// The prefab must carry an Animation component with a stand clip.
		pet.GetComponent <Animation>().Play ("stand");
		Debug.Log("add model success");
		if(petShowIndex == 7 || petShowIndex == 2)
		{
			pet.transform.localPosition = new Vector3(0f,0.2f,0f);
		}
		pet.SetActive(true);
		GameObject goEffect = GameObject.FindGameObjectWithTag ("PetEffect");
		if (goEffect != null) {
			goEffect.SetActive(false);
		}
		
		// Recorded before the refresh so that selecting the same pet again returns early.
		curShowIndex = data.petId;
		UpdateUI(data);
		UpdateUIButton();

		UpdatePetDialog(data.petSay);

		showPetTime = 0;
	}
	//更新界面信息
	public void UpdateUI(PetXmlData data)
	{
		petName.text = data.name;
		petSearchLevel.text = data.searchLevel == 1?"Primary pet":(data.searchLevel == 2?"Intermediate pet":"Senior pet");
		petSkillDescript.text = data.skill;

		// The bar fills to current over needed experience, so 30 of 120 gives 0.25; from level 3
		// on it is full and reads MAX.
		int petCurExp = Pet_Manager.GetPetCurExp(petShowIndex);
		int petToUp = Pet_Manager.GetPetNeedExp(petShowIndex);
		int level = Pet_Manager.GetPetLevel(petShowIndex);
		levelLabel.text = "level:"+level;
		if(level < 3)
		{
			petExpNum.text = petCurExp+"/"+petToUp;
			petExpProcess.fillAmount = (float)petCurExp/(float)petToUp;
		}else
		{
			petExpNum.text = "MAX level";
			petExpProcess.fillAmount = 1f;
		}
	}
	//更新所有宠物数据
	public void UpdateAllPet()
	{
		// Refreshes ids 1 to 8, taking one cell per id at position id-1.
		for(int i=1;i<=8;i++)
			UpdatePetGrid(i);
	}
	//更新宠物grid信息
	public void UpdatePetGrid(int id)
	{
		// Always binds the pet's level-1 config, whatever its current level.
		PetXmlData data = ConfigManager.Instance.GetPetConfig(id, 1);
		pc.GetList()[id-1].SetGridData(data);
		if(id == petShowIndex)
		{
			UpdateUIButton();
			UpdateCoinNum();
			UpdateUI(data);
		}
		
	}
	
	/// <summary>
	/// 更新当前显示宠物按钮状态
	/// </summary>
	public void UpdateUIButton()
	{
		if(petShowIndex == 0)
		{
			return;
		}
		if(Pet_Manager.GetPetLevel(petShowIndex) == 0)
		{
			buttonGouMai.SetActive(true);
			buttonZhaoHuan.SetActive(false);
			buttonWeiYang.SetActive(false);
			buttonXunBao.SetActive(false);
			buttonHuoDe.SetActive(false);
			buttonJiaSu.SetActive(false);
			
			butttonZhanHuanDisable.SetActive(false);
			// Only pets 1 and 6 show the diamond tag, with the number taken from petValue.
			if(petShowIndex == 1 || petShowIndex == 6)
			{
				diamondSprite.SetActive(true);
				diamondNum.text = ""+petValue[petShowIndex-1];
			}else
			{
				diamondSprite.SetActive(false);
			}
			return;
		}else
		{
			buttonGouMai.SetActive(false);
		}
		buttonZhaoHuan.SetActive(true);
		buttonWeiYang.SetActive(true);
		
		// Exactly one of search, collect or speed-up shows: normal gives search, searching gives
		// speed-up, and any other state gives collect.
		if(Pet_Manager.GetGridStat(petShowIndex) == PetGridStat.normal)
		{
			buttonXunBao.SetActive(true);
			buttonHuoDe.SetActive(false);
			buttonJiaSu.SetActive(false);
		}else if(Pet_Manager.GetGridStat(petShowIndex) == PetGridStat.searching)
		{
			buttonXunBao.SetActive(false);
			buttonHuoDe.SetActive(false);
			buttonJiaSu.SetActive(true);
		}else
		{
			buttonXunBao.SetActive(false);
			buttonHuoDe.SetActive(true);
			buttonJiaSu.SetActive(false);
		}
		//设置召唤按钮状态
		if(Pet_Manager.GetCurPet() == petShowIndex)
		{
			buttonZhaoHuan.SetActive(false);
			butttonZhanHuanDisable.SetActive(true);
		}else
		{
			buttonZhaoHuan.SetActive(true);
			butttonZhanHuanDisable.SetActive(false);
		}
	}

	public void UpdateCoinNum()
	{
		coinLabel.text = "" + GameRecordUtil.GetCurrency(UICurrencyType.Coin);
		appleLabel.text = "" + GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon);
		diamondsLabel.text = "" + GameRecordUtil.GetCurrency (UICurrencyType.Diamond);
	}

	private void UpdatePetDialog(string text)
	{
		if(Pet_Manager.GetGridStat(petShowIndex) == PetGridStat.searchFinish)
		{
			dialogContent.SetActive(true);
			dialogLabel.text = "It’s a good thing.";
		}else
		{
			dialogContent.SetActive(true);
			dialogLabel.text = text;
		}
		
	}
	private void UpdatePetHatchDialog()
	{
		if(Pet_Manager.GetPetLevel(petShowIndex) < 3 && Pet_Manager.GetPetLevel(petShowIndex) > 0)
		{
			dialogContent.SetActive(true);
			dialogLabel.text = "So hungry, I want to grow up too quickly";
		}
	}
	private void DestoryPetDialog()
	{
		if(dialogContent != null)
		{
			dialogContent.SetActive(false);
		}
	}

	
	
	
	public void OnApplePay(){
		

		musicManager.self.onClickBtn ();
		pet_BuyApple.setBuyPanel (3);//3是宠物管理器入口
		UIManager.instance.ShowPanel ("apple_pay_panel", 300);
		isApplePay = true;
	}
	public void OnCoinPay(){

		musicManager.self.onClickBtn ();
		GameRecordUtil.BuyCurrency (UICurrencyType.Coin, 10000, true, true);
	}
	public void OnDiamond(){

		musicManager.self.onClickBtn ();
		GameRecordUtil.BuyCurrency (UICurrencyType.Diamond, 120, true, true);
	}

	public void OnBack(){
		musicManager.self.onClickBtn ();
		gameObject.SetActive (false);
		UIManager.instance.ShowPanel ("Role_Panel", 0);
		UIManager.instance.ShowPanel("PublicMenuPanel",0);
	}
	
	/// <summary>
	/// 在商城购买宠物处理消息
	/// </summary>
	public void OnBuyPet()
	{
		// Values under 100 go through PaymentManager with BuyPetSucessed as the callback.
		// Otherwise the price is paid in coins when the player has enough; if not, the coin
		// purchase flow opens.
		if(petValue[petShowIndex-1] < 100)
		{
			PaymentManager.Instance.StartPayment((ChargeID)(petValue[petShowIndex-1]),BuyPetSucessed);
		}else
		{
			if(GameRecordUtil.GetCurrency(UICurrencyType.Coin) >= petValue[petShowIndex-1])
			{
				// The pet is granted before the coins are taken, and the deduction is tagged with
				// a currency type computed from the pet id.
				BuyPetSucessed(ChargeID.None, true, null);
				GameRecordUtil.AddCurrency(UICurrencyType.Coin,-petValue[petShowIndex-1],(UICurrencyType)(29+petShowIndex-1));
			}else
			{
				GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, false);
			}
		}
	}
	public void BuyPetSucessed(ChargeID chargeId, bool isSuccess, object param)
	{
		if(isSuccess)
		{
			// Success sets the shown pet to level 1 and rebinds its cell, which clears the grey
			// overlay.
			Pet_Manager.SetPetLevel(petShowIndex,1);
			UpdatePetGrid(petShowIndex);
		}
	}
	/// <summary>
	/// 设置出战宠物
	/// </summary>
	public void SetCurPet()
	{
		musicManager.self.onClickBtn ();
		buttonZhaoHuan.SetActive(false);
		butttonZhanHuanDisable.SetActive(true);
		pc.SetChoosePet(petShowIndex);
	}
	/// <summary>
	/// 开始搜寻
	/// </summary>
	public void OnStartSearch()
	{
		musicManager.self.onClickBtn ();
		if(Pet_Manager.GetGridStat(petShowIndex) == PetGridStat.normal)
		{
			// The lookup relies on the list order matching pet ids, with id n at position n-1.
			pc.GetList()[petShowIndex-1].OnSearchStart();
		}
	}
	public void OnOpenZhuanPan()
	{
		musicManager.self.onClickBtn ();
		if(Pet_Manager.GetGridStat(petShowIndex) == PetGridStat.searchFinish)
		{
			pc.GetList()[petShowIndex-1].OnSearchFinish();
		}
	}
	/// <summary>
	/// 点击加速按钮
	/// </summary>
	public void OnSpeedUp()
	{
		musicManager.self.onClickBtn ();
		if(Pet_Manager.GetGridStat(petShowIndex) == PetGridStat.searching)
		{
			pc.GetList()[petShowIndex-1].OnSpeedUp();
		}
	}
	/// <summary>
	/// 喂养处理
	/// </summary>
	public void OnLevelUp()
	{
		musicManager.self.onClickBtn ();
		if(Pet_Manager.GetPetLevel(petShowIndex) < 3)
		{
			UIManager.instance.ShowPanel("PetHatchPanel",600);
			PetHatchPanel.self.UpdateUI(petShowIndex,true);
			if(dialogContent.activeSelf)
			{
				DestoryPetDialog();
			}
		}else
		{
			UITipsShow.self.showAlertTip("pet MAX level");
		}
	}
	/// <summary>
	/// The shown pet's cell applies the fed experience and then refreshes this panel.
	/// </summary>
	public void PetLevelUp(int exp)
	{
		pc.GetList()[petShowIndex-1].OnLevelUP(exp);
	}

	public void OnClickRight()
	{
		// Springs the list to a fixed position with strength 5.
		SpringPanel.Begin (scrollview, new Vector3 (-550, -18, 0) ,5);
	}
	public void OnClickLeft()
	{
		SpringPanel.Begin (scrollview, new Vector3 (-230, -18, 0),5) ;
	}
}
