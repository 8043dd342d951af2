/*
 * Serializable boss stats: current and maximum hp plus two fade timings.
 */
using UnityEngine;

[System.Serializable]
public class BossAttribute
{
    public int hp;
    public int maxHP;
    //攻击指示出现时间
    public float attackFadeTime;
    //无敌毫秒
    public float invincibleFadeTime;
}
