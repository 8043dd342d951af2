/*
 * Runs a pickup that, when the player touches it, applies an effect chosen by its eProp type, then
 * plays its sound and destroys itself. Effects go to the player, the run statistics in
 * TmpRecordMgr, the ScoreManager popups, or the player's role. isDead blocks repeat pickups in the
 * frame before the Destroy takes effect.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;
public class PropTrigger : MonoBehaviour
{
    public eProp type;

    public AudioClip soundEffect;

    private bool isDead;
    public GameObject StarAnim;
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != PlayerControl.self.gameObject || isDead)
        {
            return;
        }

        switch (type)
        {
            case eProp.magnet:
                //磁铁
                PlayerControl.self.MangetStart();
                PlayPanel.self.UpdateUI();
                break;
            case eProp.heart:

                ScoreManager.self.Create(0, 3);


                break;
            case eProp.luckyCoin:
			

                break;
            case eProp.flight:
                //激活螺旋翼
                PlayerControl.self.FlightEnable();
                break;
            case eProp.doughnut:
			
                PlayerControl.self.OnHeal(100);

                break; 
            case eProp.star:
                // A star is shown only while fewer than 3 are recorded.
                if (TmpRecordMgr.Instance.Star < 3)
                    CameraControl.self.Star.SetActive(true);
                break;
            case eProp.nut:
                TmpRecordMgr.Instance.playerStat.NutCount++;
                PlayPanel.self.UpdateUI();
                ScoreManager.self.CreateNut();

                GuideControl.Enter(GuideControl.GuideType.Attack);
                break;
            case eProp.apple:
                TmpRecordMgr.Instance.playerStat.Apple += 1;
                // Each fruit adds one to its own counter and shows its fruit popup.
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.apple, 0.5f);
                break;
            case eProp.orange:
                TmpRecordMgr.Instance.playerStat.Orange += 1;
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.orange, 0.5f);
                break;
            case eProp.banana:
                TmpRecordMgr.Instance.playerStat.Banana += 1;
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.banana, 0.5f);
                break;
            case eProp.watermelon:
                TmpRecordMgr.Instance.playerStat.WaterMelon += 1;
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.watermelon, 0.5f);
                break;
            case eProp.Chest:
                //pve宝箱
                TmpRecordMgr.Instance.playerStat.Chest += 1;
                break;
            case eProp.Honey:
                //pve蜂蜜
                TmpRecordMgr.Instance.Honey++;
                break;
            case eProp.JinGubang:
                //孙悟空金箍棒皮肤
                InitPlayer.ChangeRole(4);
                break;
            case eProp.JiJiaMao:
                //格兰迪三角帽皮肤
                InitPlayer.ChangeRole(8);
                break;


            default:
                break;
        }
        NGUITools.PlaySound(soundEffect, GameRecordUtil.EffectVolumn);

        Destroy(this.gameObject);

        isDead = true;
    }
    private IEnumerator showStar()
    {
        Vector3 AniPos = this.gameObject.transform.position;
        AniPos.z -= 10;
        // The star animation is placed at screen point (640, 360) of the UI camera, which is the
        // screen centre only on a 1280 by 720 screen.
        Vector3 uiPos = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(640, 360, 0));
        GameObject ani = Instantiate(StarAnim, uiPos, StarAnim.transform.rotation);

        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);

    }

    public void show()
    {
        ScoreManager.self.Create(0, this.gameObject.transform.position);
        // test is invoked by name, so renaming it breaks the delayed hide.
        Invoke("test", 0.1f);
    }
    public void test()
    {
        this.gameObject.SetActive(false);
    }

}
