/*
 * Builds one level tile per configured level when the scene starts and registers each tile's
 * reward objects and counts in MissionPanel's per-level arrays. BigLevelCreators.Awake sets the
 * static instance first, because each tile's OnEnable reads BigLevelCreators.instance.gridV to
 * place itself. For each level, Awake instantiates the prefab, parents it under transRoot and
 * calls CreateGridData, which fills the labels and icon, builds the mission sub-items and then
 * positions the tile. After all tiles exist, MissionPanel.LevelList is filled from
 * MissionItem.missionItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class BigLevelCreatorGrid:MonoBehaviour
{
    public UILabel levelName;
    public MissionItemCreator subobject;
    public UITexture Icon;
    public GameObject rewardObj;
    [HideInInspector]
    public GameLevelData levelData = null;

    /// <summary>
    /// 创建任务格子数据
    /// </summary>
    /// <param name="level"></param>
    public void CreateGridData(GameLevelData level)
    {
        levelData = level;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        // The "0" is always added, so id 3 gives "World 02" and id 12 gives "World 011".
        gameObject.name = "World 0" + (level.id-1);
        if (levelName != null)
        {
            levelName.text = "" + level.levelname;
        }
        if (Icon != null)
        {
            Icon.mainTexture = Resources.Load("texture/" + level.levelicon) as UnityEngine.Texture2D;
        }
        subobject.itemCounts = level.levelcounts;
        subobject.bosslevel = level.bosslevel;
        subobject.CreateGridData();
        // OnEnable already ran during Instantiate while levelData was still null, so it is called
        // again here to apply the x offset after the position was zeroed above.
        this.OnEnable();
    }

    void OnEnable()
    {
        if (levelData == null)
        {
            return;
        }
        // Tiles sit side by side by id: for example, id 3 with cellWidth 200 gives x = 400.
        float distance = (levelData.id - 1) * BigLevelCreators.instance.gridV.cellWidth;
        // Only x is replaced, so the y and z set elsewhere are kept.
        if (transform.localPosition.x != distance)
        {
            Vector3 pos = transform.localPosition;
            pos.x = distance;
            transform.localPosition = pos;
        }
    }
}

public class BigLevelCreators : MonoBehaviour
{
    public static BigLevelCreators instance;
    public GameObject prefablevel;
    public Transform transRoot;
    public UIScrollView scrollV;
    public UIGrid gridV;

    void Awake()
    {
        instance = this;

        //初始化对象走
        Dictionary<int, GameLevelData> gameLevels = ConfigManager.Instance.GetGameLevelsConfig();
        // The arrays are sized to the level count and filled by index i, which is the level id
        // minus 1.
        MissionPanel.self.eggs = new GameObject[gameLevels.Count];
        MissionPanel.self.PetOpen = new GameObject[gameLevels.Count];
        MissionPanel.self.DiamontCount = new int[gameLevels.Count];
        MissionPanel.self.levelManage = new string[gameLevels.Count];

        for (int i = 0; i < gameLevels.Count; i++)
        {
            GameObject go = GameObject.Instantiate<GameObject>(prefablevel);
            BigLevelCreatorGrid grid = go.GetComponent<BigLevelCreatorGrid>();
            go.transform.parent = transRoot;

            // Levels are looked up by key i + 1, so the config must hold keys 1..Count; a missing
            // key throws KeyNotFoundException.
            GameLevelData gv = gameLevels[i + 1];
            grid.CreateGridData(gv);
            //宠物随机相关
            if (MissionPanel.self.eggs[i] == null)
            {
                MissionPanel.self.eggs[i] = grid.rewardObj;
                grid.rewardObj.SetActive(true);
            }
            if (MissionPanel.self.PetOpen[i] == null)
            {
                MissionPanel.self.PetOpen[i] = grid.rewardObj.transform.parent.gameObject;
            }
            MissionPanel.self.DiamontCount[i] = gv.starAllreward;
            grid.rewardObj.GetComponentInChildren<UILabel>().text = "x" + MissionPanel.self.DiamontCount[i];
            // Stores "levelcounts-rest", for example levelcounts 5 with 30 mission items gives
            // "5-25".
            MissionPanel.self.levelManage[i] = gv.levelcounts + "-" + (MissionItem.missionItem.Count - gv.levelcounts);
        }

        //过关
        MissionPanel.self.LevelList = new MissionItem[MissionItem.missionItem.Count];
        // Runs after every tile has built its mission items, so it covers all of them.
        for (int i = 0; i < MissionItem.missionItem.Count; i++)
        {
            MissionPanel.self.LevelList[i] = MissionItem.missionItem[i].GetComponent<MissionItem>();
        }
    }
}
