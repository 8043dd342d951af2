/*
 * Attached component whose Start and Update are both empty.
 */
using UnityEngine;

public class MoneyItem : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
		
	}
}
