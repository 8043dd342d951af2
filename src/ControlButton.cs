/*
 * Stores a key string and handles NGUI press events with an empty release branch.
 */
using UnityEngine;

public class ControlButton : MonoBehaviour {
	public string key;
	
	
	void OnPress(bool isPressed) {
		if (!isPressed) {
		}
	}
}
