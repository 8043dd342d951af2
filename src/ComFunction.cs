/*
 * Sprite-array helpers, reached through the shared static self instance, that switch each element
 * by comparing its index with a threshold. Elements are only written when their state differs from
 * the target.
 */
using UnityEngine;

public class ComFunction {

    //不可用变成可用
    public void updateDisable(UISprite[] Obj, int level)
    {
        for (int i = 0; i < Obj.Length; i++)
        {
            // The first `level` sprites are shown and the rest hidden: level 3 of 5 shows indices
            // 0–2 and hides 3–4; level 0 or less hides all.
            if ((i < level) && (!Obj[i].gameObject.activeSelf))
            {
                Obj[i].gameObject.SetActive(true);
            }
            else if ((i >= level) && (Obj[i].gameObject.activeSelf))
            {
                Obj[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Indices below levelGap get lowName and the rest get highName. MakePixelPerfect runs only
    /// when the name actually changes and isTrueSize is set.
    /// </summary>
    public void ChangeImgName(UISprite[] obj, int levelGap, string lowName, string highName, bool isTrueSize)
    {
        for (int i = 0; i < obj.Length; i++)
        {
            if (i < levelGap)
            {
                if (!obj[i].spriteName.Equals(lowName))
                {
                    obj[i].spriteName = lowName;
                    if (isTrueSize == true)
                    {
                        obj[i].MakePixelPerfect();
                    }
                }
            }
            else
            {
                if (!obj[i].spriteName.Equals(highName))
                {
                    obj[i].spriteName = highName;
                    if (isTrueSize == true)
                    {
                        obj[i].MakePixelPerfect();
                    }
                }
            }
        }
    }

    //单例模式
    public static ComFunction self = new ComFunction();
}
