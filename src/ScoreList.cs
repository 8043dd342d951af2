/*
 * Pools the UI effect objects for scores, coins, hearts, stars and nuts, so collecting items
 * reuses objects instead of creating new ones each time. ScoreManager prefills the pools through
 * InitContainer and then asks for an object of one type. The first inactive entry is returned, or
 * a new one is created and added to the pool. Callers activate what they get, and an object goes
 * back to the pool by being deactivated; ResetAll calls Reset on every pooled CoinEffect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 得到的某种物件列表，预览这些物件的增加效果
/// </summary>
public class ScoreList : MonoBehaviour
{
    public static ScoreList self;

    List<GameObject> scoreList = new List<GameObject>();
    List<GameObject> coinList = new List<GameObject>();
    List<GameObject> heartList = new List<GameObject>();
    List<GameObject> starList = new List<GameObject>();
    List<GameObject> nutList = new List<GameObject>();

    void Awake()
    {
        self = this;
    }

    public void InitContainer(GameObject parent, GameObject score, GameObject coin, GameObject heart, GameObject star, GameObject nut)
    {
        // Prefills 20 score labels and 20 coins, plus 3 each of hearts, stars and nuts.
        for (int i=0; i<20; i++)
        {
            scoreList.Add(NGUITools.AddChild(parent, score));
            coinList.Add(NGUITools.AddChild(parent, coin));
        }
        for (int i = 0; i< 3; i++)
        {
            heartList.Add(NGUITools.AddChild(parent, heart));
            starList.Add(NGUITools.AddChild(parent, star));
            nutList.Add(NGUITools.AddChild(parent, nut));
        }
    }


    public static void ResetAll()
    {
        // Without an instance, this returns without doing anything.
        if(null == self)
        {
            return;
        }
        self.resetList(self.scoreList);
        self.resetList(self.coinList);
        self.resetList(self.heartList);
        self.resetList(self.starList);
        self.resetList(self.nutList);
    }


    public GameObject getScoreObj(GameObject parent, GameObject prefab)
    {
        return getObjectFromList(scoreList, parent, prefab);
    }
    public GameObject getCoinObj(GameObject parent, GameObject prefab)
    {
        return getObjectFromList(coinList, parent, prefab);
    }

    public GameObject getHeartObj(GameObject parent, GameObject prefab)
    {
        return getObjectFromList(heartList, parent, prefab);
    }

    public GameObject getStarObj(GameObject parent, GameObject prefab)
    {
        return getObjectFromList(starList, parent, prefab);
    }

    public GameObject getNutObj(GameObject parent, GameObject prefab)
    {
        return getObjectFromList(nutList, parent, prefab);
    }

    /// <summary>
    /// Destroyed entries fail the obj check and are skipped. When every entry is active, the list
    /// grows by one new child of parent, so the pool has no size cap. The returned object may still
    /// be inactive.
    /// </summary>
    private GameObject getObjectFromList(List<GameObject> listObj, GameObject parent, GameObject prefab)
    {
        foreach (GameObject obj in listObj)
        {
            if (obj && !obj.activeSelf)
            {
                return obj;
            }
        }
        GameObject go = NGUITools.AddChild(parent, prefab);
        listObj.Add(go);
        return go;
    }

    private void resetList(List<GameObject> listObj)
    {
        foreach (GameObject obj in listObj)
        {
            // Destroyed entries and entries without CoinEffect, such as score labels, are left
            // untouched by reset.
            CoinEffect ce = obj ? obj.GetComponent<CoinEffect>() : null;
            if(null!=ce)
            {
                ce.Reset();
            }
        }
    }
}
