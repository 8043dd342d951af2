/*
 * Groups UI references (labels, sprites, textures, buttons and objects) into small holder classes
 * with no logic of their own.
 */
using UnityEngine;
using System;

#region 数据类
/// <summary>
/// [Serializable] lets Unity save and show these plain classes as nested inspector fields when a
/// MonoBehaviour declares them, which is how their references get assigned.
/// </summary>
[Serializable]
public class RolesCloth
{
    public GameObject[] role1;//7
    public GameObject[] role2;//10
    public GameObject[] role3;//11
}

[Serializable]
public class CombineControl
{
    public GameObject obj;
    public UILabel Name;
    public UILabel CostCount;
    public UILabel CapacityCount;
}

[Serializable]
public class SelectWeaponIcon
{
    public UISprite Icon;
    public UISprite bg;
}

[Serializable]
public class SelectRoleIcon
{
    public UITexture Icon;
    public UISprite bg;
}
[Serializable]
public class CombineModule
{
    public GameObject Shows;
    public GameObject BtnObj;
    public GameObject Desc;
    public GameObject[] Focus;
}
[Serializable]
public class GoodsShow
{
    public UILabel Diamond;
    public UILabel Coin;
    public UISprite Physyics;
}

[Serializable]
public class RoleProperty
{
    public UISprite[] levels;
    public UISprite[] lives;
}

[Serializable]
public class PayPoint
{
    public UIButton BuyRole;
    public UILabel buyCost;

    public UIButton LevelFull;
    public UIButton LevelAdd;
    public UILabel AddCost;
}
#endregion
