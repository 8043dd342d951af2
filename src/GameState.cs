/*
 * Holds the current eGameState in a static field, shared by every instance.
 */
using UnityEngine;

public class GameState : MonoBehaviour {
    public static eGameState state;
}
