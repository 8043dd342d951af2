/*
 * Accepts OnExplode messages but does nothing with them.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
    private void OnExplode()
    {

    }
}
