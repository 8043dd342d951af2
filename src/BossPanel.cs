/*
 * Shows one heart per remaining boss hit point, and destroys the boss panel once none remain.
 */
using UnityEngine;

public class BossPanel : MonoBehaviour {
	public static BossPanel self;
	public GameObject[] hearts;
	
	void Awake(){
		self = this;
	}
	
	public void UpdateHP(int hp){
		for(int i=0;i< hearts.Length; i++){
			hearts[i].SetActive( (i<hp));
		}
		if(hp <= 0){
			UIManager.instance.HidePanel("boss_UI",true);
		}
	}
}
