/*
 * Keeps the PetChooseGrid cells under an NGUI UIGrid and builds one cell per entry of
 * Pet_Manager.GetPetList. It reuses cells already in mBaseGridList before instantiating
 * templatePrefab as a new child. SetChoosePet moves the chosen flag across the cells and saves the
 * choice in Pet_Manager, and Clear destroys every cell when this object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 宠物列表的管理者，这里是宠物简单对象的管理，注意生成对象的重用
/// </summary>
class PetChooseGridCreator : MonoBehaviour
{
	/// <summary>
	/// 设置宠物对象实例
	/// </summary>
	public GameObject templatePrefab = null;
	//当前列表上所有的物品对象
	protected List<PetChooseGrid> mBaseGridList = new List<PetChooseGrid>();
	/// <summary>
	/// The list last fetched from Pet_Manager, overwritten on each CreateGrids call.
	/// </summary>
	private List<PetXmlData> mBaseConfig = new List<PetXmlData>();
	/// <summary>
	/// 获取所有显示的grid列表
	/// </summary>
	public List<PetChooseGrid> GetList()
	{
		return mBaseGridList;
	}
	/// <summary>
	/// 清除grid列表
	/// </summary>
	public void Clear()
	{
		foreach(PetChooseGrid grid in mBaseGridList)
		{
			if(grid != null)
			{
				GameObject go = grid.gameObject;
				if(go != null)
				{
					Destroy(go);
				}
			}
		}
		//清理引用
		mBaseGridList.Clear();
	}
	/// <summary>
	/// 增加一个物体
	/// </summary>
	/// <param name="grid">物体对象</param>
	public bool AddGrid(PetChooseGrid grid)
	{
		if(grid == null)
			return false;
		if (!mBaseGridList.Contains(grid))
		{
			//不存在则增加
			mBaseGridList.Add(grid);
		}
		else
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// 移除一个物体
	/// </summary>
	/// <param name="grid">物体对象</param>
	public bool RemoveGrid(PetChooseGrid grid)
	{
		if(grid == null || !mBaseGridList.Contains(grid))
			return false;
		return mBaseGridList.Remove(grid);
	}
	public void ClearGrid(PetChooseGrid grid)
	{

	}
	public void Awake()
	{
	}

	// Use this for initialization
	public void Start()
	{

		
	}
	
	/// <summary>
	/// 生成物品列表
	/// </summary>
	public void CreateGrids()
	{

		// Existing cells are taken from the end of the list backwards. With 3 cells and 8 configs,
		// positions 2, 1 and 0 get the first three configs and five new cells are created. AddGrid
		// ignores reused cells, so the list grows only by new ones.
		int count = mBaseGridList.Count;
		mBaseConfig=Pet_Manager.GetPetList();
		foreach(PetXmlData item in mBaseConfig)
		{
			PetChooseGrid tempGrid = null;
			if(count > 0)
			{
				tempGrid = GetList()[--count];
			}else
			{
				GameObject tempObj = NGUITools.AddChild(gameObject,templatePrefab);
				tempGrid = tempObj.GetComponent<PetChooseGrid>();
			}
			if(tempGrid != null)
			{
				if(!tempGrid.gameObject.activeSelf)
				{
					tempGrid.gameObject.SetActive(true);
				}
				tempGrid.SetGridData(item);
				AddGrid(tempGrid);
			}
		}
		// Reposition lays out the children after every cell is bound and active.
		GetComponent<UIGrid>().Reposition();
		
	}
	public void OnDestroy()
	{
		Clear();
	}
	/// <summary>
	/// 隐藏所有物体
	/// </summary>
	public void HideAllGrid()
	{
		foreach(PetChooseGrid grid in mBaseGridList)
		{
			HideGrid(grid);
		}
	}
	/// <summary>
	/// 隐藏目标物体
	/// </summary>
	/// <param name="grid"></param>
	public void HideGrid(PetChooseGrid grid)
	{
		// Only cells tracked here that are currently active get hidden.
		if(this.mBaseGridList.Contains(grid) && grid.gameObject!=null && grid.gameObject.activeSelf)
		{
			grid.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// 设置当前选择出战宠物
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetChoosePet(int id)
	{
		if(mBaseGridList.Count == 0)
		{
			return;
		}
		foreach(PetChooseGrid item in mBaseGridList)
		{
			// Every flag is cleared first, so only cells whose index matches show it; an id
			// matching no cell leaves none shown but is still saved.
			item.chooseFlagSprite.SetActive(false);
			if(item.index == id)
			{
				item.chooseFlagSprite.SetActive(true);
			}
		}
		Pet_Manager.SetCurPet(id);
	}
}
