/*
 * Holds inspector-set values for the magnet, the combo sounds and the invincibility fade time.
 */
using UnityEngine;

public class PlayerConfig : MonoBehaviour
{
    public float magnetLastTime;

    public float magnetRadius;
    public LayerMask magnetLayer;

    public AudioClip[] comboSounds;

    public float invincibleFadeTime = 5f;
}
