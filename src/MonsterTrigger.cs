/*
 * Relays hit callbacks from this object to its assigned Monster, and step hits pass true.
 */
using UnityEngine;

public class MonsterTrigger : MonoBehaviour {
	public Monster monster;
	void OnStepHit()
	{
        monster.OnStepHit(true);
	}
	void OnHit()
	{
		monster.OnHit ();
	}
	void OnHeadHit()
	{
		monster.OnHeadHit ();
	}
	void OnThrowHit()
	{
		monster.OnThrowHit ();
	}
}
