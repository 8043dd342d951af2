/*
 * Builds a horizontal, scrollable row of suggested purchase cards and keeps one of them focused.
 * Start creates a card for every configured suggestion that is not already owned, lays out the row
 * and records the panel's resting position. Left/right moves and removals change focus through
 * SuggestsPanel and spring the panel so that the focused card's cell lines up with that resting
 * position. mIsMoving blocks further moves until the spring reports completion. UpdateGrid
 * rechecks ownership and drops cards that have since been bought.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuggestGridCreator : MonoBehaviour {
	public GameObject prefabObj;
	
	/// <summary>
	/// Set by OnMove and cleared by MoveFinish when the spring ends; OnLeft and OnRight ignore
	/// input while it is true.
	/// </summary>
	private bool mIsMoving = false;
	private List<SuggestGrid> mGridList = new List<SuggestGrid>();
	/// <summary>
	/// Recorded after the grid and scroll view are reset; every spring target is an offset from
	/// this position.
	/// </summary>
	private Vector3 mInitPos = Vector3.zero;

	[HideInInspector]
	public SuggestGrid curFocusGrid;

	//static instance
	public static SuggestGridCreator Instance = null;
	
	void Awake(){
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		//setup the grid
		List<SuggestsConfig> curGoodList = ConfigManager.Instance.GetSuggestGoodsList();
		for(int i=0; i<curGoodList.Count;i++)
		{
			SuggestsConfig config = curGoodList[i];

			//filter the buyed payId
			if(IsBuyAlready((ChargeID)config.payID))
				continue;

			GameObject go = NGUITools.AddChild(gameObject, prefabObj);
			SuggestGrid grid = go.GetComponent<SuggestGrid>();
			grid.UpdateData(config);
			mGridList.Add(grid);

			if(null == curFocusGrid)
			{
				SuggestsPanel.Instance.SetFocus(grid);
			}

		}

		gameObject.GetComponent<UIGrid>().Reposition();
		gameObject.GetComponent<UIScrollView>().ResetPosition();

		mInitPos = transform.localPosition;
	}

	public void SetFocus(SuggestGrid grid)
	{
		if(null != curFocusGrid)
		{
			curFocusGrid.LoseFocus();
		}
		
		curFocusGrid = grid;
		if(null!=curFocusGrid)
			curFocusGrid.GetFocus();
	}

	public void UpdateGrid()
	{
		// Walks backwards because RemoveGrid shrinks mGridList, which keeps the remaining indices
		// valid.
		for(int i=mGridList.Count-1; i>=0; i--)
		{
			SuggestGrid removeGrid = mGridList[i];
			if(IsBuyAlready((ChargeID)removeGrid.config.payID))
			{
				RemoveGrid(removeGrid);
			}
		}
	}

	public void RemoveGrid(SuggestGrid grid)
	{
		if(null == grid)
			return;

		int removeIndex = GetIndex(grid);

		// Removing the focused grid moves focus to the right-hand neighbour, or to the left one when
		// the last grid is removed; removing another grid keeps the focus.
		if(mGridList.Count > 1)
		{
			// With three grids, removing index 2 picks index 1, and removing index 0 or 1 picks
			// the next index up.
			int nextIndex = removeIndex==mGridList.Count-1 ? removeIndex-1: removeIndex+1;
			SuggestGrid nextGrid = nextIndex < 0 ? null: mGridList[nextIndex];

			if(grid == curFocusGrid)
				SuggestsPanel.Instance.SetFocus(nextGrid);
		}else
		{
			curFocusGrid = null;
		}

		mGridList.Remove(grid);
		GameObject.Destroy(grid.gameObject);
		// OnMove runs once the grid has left the list, so the panel springs to the focused grid's
		// place in the closed-up row.
		if(null != curFocusGrid)
			OnMove(GetIndex(curFocusGrid));

		gameObject.GetComponent<UIGrid>().repositionNow = true;
	}

	public SuggestGrid GetGrid(int payId)
	{
		for(int i=0; i<mGridList.Count; i++)
		{
			if(mGridList[i].config.payID == payId)
			{
				return mGridList[i];
			}
		}

		return null;
	}

	public void OnLeft()
	{
		int curIndex = GetIndex(curFocusGrid);

		if(mIsMoving || 0==curIndex || mGridList.Count <= 1)
			return;

		OnMove(curIndex-1);
	}
	
	public void OnRight()
	{
		int curIndex = GetIndex(curFocusGrid);
		
		if(mIsMoving || curIndex == mGridList.Count-1 || mGridList.Count <= 1)
			return;
		
		OnMove(curIndex+1);
	}

	void OnMove(int nextIndex)
	{
		SuggestsPanel.Instance.SetFocus(mGridList[nextIndex]);

		mIsMoving = true;
		float gridWidth = gameObject.GetComponent<UIGrid>().cellWidth;

		// For example, a cellWidth of 200 and nextIndex 2 springs the panel to 400 left of
		// mInitPos, with strength 3.
		SpringPanel springPanel = SpringPanel.Begin(gameObject, 
		                                            mInitPos + new Vector3(-gridWidth*nextIndex, 0f, 0f), 3);

		springPanel.onFinished = new SpringPanel.OnFinished(MoveFinish);
	}

	public void MoveFinish()
	{
		mIsMoving = false;
	}

	int GetIndex(SuggestGrid grid)
	{
		// Matches by reference and yields -1 when the grid is not in the list.
		int index = mGridList.FindIndex(delegate(SuggestGrid delData) {
			if(grid != delData)
				return false;

			return true;
		});

		return index;
	}

	/// <summary>
	/// A card counts as bought when the role or pet it sells is already unlocked. Gift_Pet needs
	/// all of pets 1 to 8 at a nonzero level, and AllRoleUnlock needs all of roles 1 to 8 open. Any
	/// id not listed returns false, so its card stays in the row.
	/// </summary>
	bool IsBuyAlready(ChargeID chargeId)
	{
		switch(chargeId)
		{
		case ChargeID.Role_GTQ:
			return GameRecordUtil.IsRoleOpen(2);
		case ChargeID.Role_GTQ_TZB:
			return GameRecordUtil.IsRoleOpen(5);

		case ChargeID.Role_XD_SX:
		case ChargeID.Gift_XD_SX:
			return GameRecordUtil.IsRoleOpen(4);
		case ChargeID.Role_XD_FBI:
			return GameRecordUtil.IsRoleOpen(6);

		case ChargeID.Role_XE_JJ:
		case ChargeID.Gift_XE_JJ:
			return GameRecordUtil.IsRoleOpen(8);

		case ChargeID.Pet_EMO:
			return Pet_Manager.GetPetLevel(2) > 0;
		case ChargeID.Pet_Mao:
			return Pet_Manager.GetPetLevel(3) > 0;
		case ChargeID.Pet_Zhu:
			return Pet_Manager.GetPetLevel(5) > 0;
		case ChargeID.Pet_ShiZi:
			return Pet_Manager.GetPetLevel(4) > 0;
		case ChargeID.Pet_XiongMao:
			return Pet_Manager.GetPetLevel(7) > 0;
		case ChargeID.Pet_TuZi:
			return Pet_Manager.GetPetLevel(8) > 0;

		case ChargeID.Gift_Pet:
			for(int i=1; i<=8; i++)
			{
				if(Pet_Manager.GetPetLevel(i)==0)
					return false;
			}

			return true;

		case ChargeID.AllRoleUnlock:
			for(int i=1; i<=8; i++)
			{
				if(!GameRecordUtil.IsRoleOpen(i))
					return false;
			}
			
			return true;
		}

		return false;
	}

}
