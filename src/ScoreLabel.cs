/*
 * Floating "+N" label that stays over a world point: each frame it projects the stored position
 * through the main camera into NGUI camera space, with z set to zero.
 */
using UnityEngine;

/// <summary>
/// 游戏中，获得金币后播放的 “+1”特效矫正
/// </summary>
public class ScoreLabel : MonoBehaviour {
	public UILabel label;
    private Vector3 position;
	void Update () {
	    Vector3 screenPos = Camera.main.WorldToScreenPoint(position);
	    Vector3 target = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
	    target.z = 0;
        transform.position = target;
	}

	public void init(Vector3 pos,int score)
	{
        position = pos;
		label.text = "+" + score;
	}

	/// <summary>
	/// Hiding the label lets ScoreList hand it out again.
	/// </summary>
	public void OnShowOver(){
		gameObject.SetActive(false);
	}
}
