/*
 * Holds references to two game objects; Awake has an empty body.
 */
using UnityEngine;

public class ShowGun : MonoBehaviour {
    public GameObject nut;
    public GameObject gun;
		void Awake () {
		}
	
} 
