/*
 * Routes tutorial button presses to the player while a guide step is active, then ends that step;
 * outside a guide step these buttons do nothing.
 */
using UnityEngine;

public class DemoPanel : MonoBehaviour {

	public static bool isInDemo(){
		if(null!=GuideControl.GetInDemoControl() || null!=GuideJumpHit.self){
			return true;
		}
		return false;
	}

	public void onRight(){
		if(null!=GuideControl.GetInDemoControl()){
			PlayerControl.self.speed =1;
			GuideControl.Leave();
		}
	}
	
	public void onJump(){
		if(null!=GuideControl.GetInDemoControl()){
			// A 0.1 jump request is queued whichever guide is open; only the way the guide closes
			// differs.
			PlayerControl.self.wantedJumpTime = 0.1f;
			GuideControl.Leave();
		}else if(null!=GuideJumpHit.self){
			PlayerControl.self.wantedJumpTime = 0.1f;
			GuideJumpHit.self.Close();
		}
	}

	public void onThrow(){
		if(null!=GuideControl.GetInDemoControl()){
			PlayerControl.self.ApplyThrow();
			GuideControl.Leave();
		}
	}

	public void onOK(){
	}
}
