/*
 * Shows one mission's star row, with one sprite per configured star, and hides the row when the
 * configured maximum is zero or less.
 */
using UnityEngine;

public class MissionStar : MonoBehaviour
{
    public UISprite[] stars;
    int maxStar;
    /// <summary>
    /// Mission id passed to GetLevelConfig; it stays -1 until initConfig assigns it.
    /// </summary>
    public int levelID = -1;
    void Start()
    {

    }

    /// <summary>
    /// With a maximum of 3 and num 2, sprites 0 and 1 get "star", sprite 2 gets "star2", and any
    /// further sprites are hidden.
    /// </summary>
    public void SetStar(int num)
    {
        maxStar = ConfigManager.Instance.GetLevelConfig(levelID).star;
        if (maxStar <= 0)
        {
            if (transform.gameObject.activeSelf)
                transform.gameObject.SetActive(false);
        }
        else
        {
            if (!transform.gameObject.activeSelf)
                transform.gameObject.SetActive(true);
        }

        for (int i = 0; i < stars.Length; i++)
        {
            if (i < maxStar)
            {
                if (!stars[i].gameObject.activeSelf)
                {
                    stars[i].gameObject.SetActive(true);
                }
                if (i < num)
                {
                    stars[i].spriteName = "star";
                }
                else
                {
                    stars[i].spriteName = "star2";
                }
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
        }
    }

}
