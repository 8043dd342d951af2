/*
 * Moves the rigidbody's centre of mass to its local origin when enabled. Plays a sound when
 * touched by a collider without a non-kinematic rigidbody.
 */
using UnityEngine;

public class TreeFall : MonoBehaviour
{
	public AudioClip sound;

    private void OnEnable()
    {
        GetComponent<Rigidbody>().centerOfMass = Vector3.zero;
    }

    void OnTriggerEnter (Collider col)
	{
		if (col.GetComponent<Rigidbody>() == null || col.GetComponent<Rigidbody>().isKinematic)
		{
            GameTools.PlayEff(GetComponent<AudioSource>(), sound);
        }
	}
}
