/*
 * Switches to this camera. Enabling it turns off whatever camera Camera.main returns and disables
 * the vignet and bloom behaviours, and Awake publishes the instance as self.
 */
using UnityEngine;

public class WinCamera : MonoBehaviour
{
    public static WinCamera self;
    public MonoBehaviour vignet;
    public MonoBehaviour bloom;
    void Awake()
    {
        self = this;
    }
    void OnEnable()
    {
		Camera.main.enabled = false;
        HandleCameraAction();
    }

    void OnDisable()
    {
    }

    void HandleCameraAction()
    {
        vignet.enabled = false;
        bloom.enabled = false;
    }
}
