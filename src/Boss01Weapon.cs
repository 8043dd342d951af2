/*
 * Hurts the player on trigger contact unless the player's invincibleStopTime is positive.
 */
using UnityEngine;

public class Boss01Weapon : MonoBehaviour
{

	private void OnTriggerEnter(Collider other)
	{
		if (PlayerControl.self.invincibleStopTime > 0f)
		{
			return;
		}
		PlayerControl.self.OnHurt();
	}
}
