/*
 * Receives animation events and forwards them: the throw events toggle gun visibility and trigger
 * the throw, attack calls ApplyAttack, and dead-over ends the game.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    //初始化完成
    void OnInitOver()
    {
        PlayerControl.self.OnInitOver();
    }

    // 投掷前
    void DoThrowBefore()
    {
        PlayerControl.self.setGunVisible(true);
    }

    //投掷结束
    void DoThrowEnd()
    {
        PlayerControl.self.setGunVisible(false);
    }

    //投掷
    void DoThrow()
    {
        PlayerControl.self.setGunVisible(true);
        PlayerControl.self.HandleThrow();
    }

    //攻击敌人
    void DoAttack()
    {
        PlayerControl.self.ApplyAttack();
    }

    //死亡结束
    void OnDeadOver()
    {
        PlayPanel.self.GameOver();
    }
}
