/*
 * Runs a pressure plate that slides a door from start toward end while a heavy enough object rests
 * on it and slides it back when released; with once set, the door stays open for good. Entry and
 * stay events ignore rigidbodies under 0.5 mass and objects named weaponTrigger. OnTriggerStay
 * keeps refreshing a short hold timer, which Update counts down to release the plate. Update also
 * moves the door and plays the move sound while the door travels.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    public Transform start;
    public Transform end;

    public Transform door;
    public float moveSpeed;

    public AudioClip moveSound;

    public bool once;

    private bool triggered;

    private float holdTime;

    private void Awake()
    {
        door.position = start.position;
    }

    private void OnTriggerEnter(Collider col)
    {
        // Light bodies, such as one with mass 0.3, cannot press the plate.
        if (col.gameObject.GetComponent<Rigidbody>() != null&&col.gameObject.GetComponent<Rigidbody>().mass<0.5f)
		{
			return;
		}
		if (col.gameObject.name == "weaponTrigger") {
			
			return;
		}
        // With once, the first valid entry keeps the door opening permanently.
        if (once)
        {
            triggered = true;
        }
    }

    private void OnTriggerStay(Collider col)
    {
		if (col.gameObject.GetComponent<Rigidbody>() != null&&col.gameObject.GetComponent<Rigidbody>().mass<0.5f)
		{
			
			return;
		}
		if (col.gameObject.name == "weaponTrigger") {
			
			return;
		}
        triggered = true;

        // Stay keeps refreshing a 0.1 s hold; when it runs out, the plate counts as released,
        // unless once has latched it.
        holdTime = 0.1f;
    }

    private void Update()
    {
        if (triggered)
        {
            door.position = Vector3.MoveTowards(door.position, end.position, moveSpeed * Time.deltaTime);

            // The sound restarts only when it is not already playing, so it repeats while the door
            // is moving.
            if (door.position != end.position && !GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().clip = moveSound;
                GetComponent<AudioSource>().volume = GameRecordUtil.EffectVolumn;
                GetComponent<AudioSource>().Play();
            }
        }
        else if (!once)
        {
            door.position = Vector3.MoveTowards(door.position, start.position, moveSpeed * Time.deltaTime);

            if (door.position != start.position && !GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().clip = moveSound;
                GetComponent<AudioSource>().volume = GameRecordUtil.EffectVolumn;
                GetComponent<AudioSource>().Play();
            }
        }

        holdTime -= Time.deltaTime;

        if (holdTime < 0 && !once)
        {
            triggered = false;
        }
    }
}
