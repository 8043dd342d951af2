/*
 * Shows one cell of a columns-by-rows sprite sheet: Start shrinks the main texture to one cell and
 * shows the last cell, and updateTiling moves the texture offset to the chosen cell.
 */
using UnityEngine;

public class AnimateTexture : MonoBehaviour {


    public int columns = 2;// 总图的列数
    public int rows = 2;// 总图的行数
    public bool leftToRight = false;

    // Use this for initialization
    void Start()
    {
        Vector2 size = new Vector2(1.0f / columns, 1.0f / rows);  // 用列数和行数确定每小图的大小
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);  // 设置小图的规格
        updateTiling(columns * rows - 1);
    }

    public void updateTiling(int index)   // 更新小图的位置，并由index确定是哪幅小图
    {
        if (index >= rows * columns && leftToRight)
        {
            index = 0;
        }
        else if (index < 0 && !leftToRight)
        {
            index = rows*columns-1;
        }

        if(leftToRight)
        {
            index = rows * columns - 1 - index;
        }
        // x is the fractional part of index/columns and y uses integer division; with columns=2,
        // rows=2 and index=3 the offset is (0.5, 0.5).
        Vector2 offset = new Vector2( (float)index/columns - (int)(index/columns), (float)(index/columns)/rows);
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
    }
}
