/*
 * Activates the linked mine car when any collider enters this trigger.
 */
using UnityEngine;

public class MineCarActivator : MonoBehaviour
{
    public MineCar mineCar;

    private void OnTriggerEnter()
    {
        mineCar.Active();
    }
}
