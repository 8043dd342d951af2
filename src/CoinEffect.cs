/*
 * Flies a coin across the UI from a gameplay world position to a target transform, then hides it.
 * Init maps the world position through Camera.main to screen space and back through the UI camera.
 * MoveToFixedPosition then builds a Bezier path in parent-local space, and Update advances along
 * it each frame. On arrival the trail is cut and the object is deactivated once the trail's
 * original lifetime has passed.
 */
using UnityEngine;
using System.Collections;


public class CoinEffect : MonoBehaviour
{
	public Transform target;
	public float duration;

	private Bezier mBZ;
	private float mBZTime;

	private float TrailTime
	{
		get
		{
			TrailRenderer trail = gameObject.GetComponentInChildren<TrailRenderer>();
			return trail != null ? trail.time: 0;
		}
		
		set
		{
			TrailRenderer trail = gameObject.GetComponentInChildren<TrailRenderer>();
			if(trail != null) 
			{
				trail.time = value;
			}
		}
	}

	private float mTrailTime;

	void Awake()
	{
		// Caches the trail lifetime before anything zeroes it, so every new flight can restore it.
		mTrailTime = TrailTime;
	}

	public void Reset()
	{
		if(mBZ != null || mBZTime > 0)
		{
			OnMoveOver();
		}
	}
	
	public void Init()
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(PlayerControl.self.transform.position);
		Vector3 wp = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
		wp.z = 0;
		
		transform.position = wp;
		MoveToFixedPosition();
	}

	public void Init(Vector3 pos)
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		Vector3 wp = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
		wp.z = 0;
		
		transform.position = wp;
		MoveToFixedPosition();
	}

	
	public void MoveToFixedPosition()
	{
		Vector3 start = gameObject.transform.localPosition;
		Vector3 targetLocalPos = transform.parent.InverseTransformPoint(target.position);
		// Control points are the start, the start offset by 120 up and right, the parent-local
		// origin, and the target converted into this object's parent space.
		mBZ = new Bezier(start, start+new Vector3(120,120,0), Vector3.zero, targetLocalPos);
		mBZTime = 0;

		TrailTime = mTrailTime;
	}
	
	void Update()
	{
		if(mBZ != null)
		{			
			mBZTime += Time.deltaTime;
			
			// For example, with duration 0.5 and 0.25 seconds elapsed, the path is sampled at 0.5.
			gameObject.transform.localPosition = mBZ.GetPointAtTime(mBZTime/duration);
			if(mBZTime >= duration)
			{
				mBZ = null;
				StartCoroutine(DelayHide());
			}
		}
	}

	IEnumerator DelayHide()
	{
		TrailTime = 0;
		// Zeroing the trail lets the existing segments fade; waiting the cached lifetime keeps the
		// coin visible until they are gone.
		yield return new WaitForSeconds(mTrailTime);
		OnMoveOver();
	}

	void OnMoveOver()
	{
		gameObject.SetActive(false);
	}
	
}
