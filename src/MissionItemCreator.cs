/*
 * Builds one row of level buttons. It picks a row root by item count, instantiates the prefab that
 * many times spaced by the root's gap, and numbers each button from the static MissionItem list.
 * It can optionally style the last button as a boss level.
 */
using UnityEngine;

//选关界面动态创建关卡物体
public class MissionItemCreator : MonoBehaviour
{
    public GameObject prefabObj;
    public int itemCounts;
    public bool bosslevel = false;
    public Transform transRoot4;
    public Transform transRoot5;
    public Transform transRoot6;

    LevelItemGrid_gap levelgap;

    //用于刷新每一行UI
    public void CreateGridData()
    {
        // A count of four or six selects the matching root; any other count falls back to the
        // five-item root.
        Transform trans_temp = transRoot5;
        if (itemCounts == 4)
        {
            trans_temp = transRoot4;
        }
        else if (itemCounts == 6)
        {
            trans_temp = transRoot6;
        }

        levelgap = trans_temp.GetComponent<LevelItemGrid_gap>();

        //循环创建
        for (int i = 0; i < itemCounts; i++)
        {

            GameObject temp = Instantiate(prefabObj);
            MissionItem item = temp.GetComponent<MissionItem>();
            
            temp.transform.parent = trans_temp;
            // Items are laid out left to right; e.g. a gap of 150 puts the third item (i = 2) at x
            // 300.
            temp.transform.localPosition = new Vector3(i * levelgap.itemGap, 0, 0);
            temp.transform.localScale = Vector3.one;
            temp.name = "level0" + (i + 1);
            // For an active prefab, Awake has already added the new item to the list during
            // Instantiate. The index is therefore the list count including this item, starting at
            // 1 when the list began empty.
            item.missionIndex = MissionItem.missionItem.Count;
            item.littleLevelName.text = "" + (i + 1);

           
            item.star.SetActive(true);

            // In a boss row, the last item becomes a boss button with no number or star, and
            // MakePixelPerfect resizes the sprite to fit its new image.
            if (bosslevel && i == itemCounts - 1)
            {
                item.littleLevelName.text = "";
                item.star.SetActive(false);
                item.levelBg.spriteName = "bossanniu";
                item.levelBg.MakePixelPerfect();
            }
        }
    }
}
