/*
 * Tutorial hint that follows a world target in NGUI space every frame and, with doPause set,
 * freezes the game when enabled. Close restores normal time and hides the hint. SetTarget must run
 * before the first Update.
 */
using UnityEngine;

public class TutorialItem : MonoBehaviour {

	Transform target;
    public bool doPause = false;
    private void OnEnable()
    {
        if (doPause)
        {
            Time.timeScale = 0;
        }
    }
	void Update () {
		Vector3 tPos =  Camera.main.WorldToScreenPoint(target.position);
		Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(tPos);
		pos.z = 0;
		transform.position = pos;
	}

	/// <summary>
	/// Sets the target.
	/// </summary>
	/// <param name="_t">T.</param>
	public void SetTarget(Transform _t){
		target = _t;
	}

    public void Close()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
}
