using UnityEngine;

/// <summary>
/// Fan rotate 1.
/// </summary>
public class FanRotate1 : MonoBehaviour
{
    /// <summary>
    /// The m_ speed.
    /// </summary>
    private float m_Speed;

    /// <summary>
    /// The factor.
    /// </summary>
    public float factor = 2f;
    
    /// <summary>
    /// The m_is in screen.
    /// </summary>
    private bool m_isInScreen;

    /// <summary>
    /// The m_is has mesh render.
    /// </summary>
    private bool m_isHasMeshRender = true;
    
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
        // Rerolled on every enable; with factor 2, speed falls between 2 and 4.
        m_Speed = Random.Range(1f, 2f) * factor;
        // Visibility callbacks fire only for objects with a renderer, so without a MeshRenderer
        // the fan always spins.
        m_isHasMeshRender = (null != this.GetComponent<MeshRenderer>());
    }
    
    /// <summary>
    /// Rotates the object around its forward axis.
    /// </summary>
    private void FixedUpdate()
    {
        if (m_isInScreen || !m_isHasMeshRender)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            transform.RotateAround(transform.forward, Time.deltaTime * m_Speed);
        }
    }

    /// <summary>
    /// Raises the became visible event.
    /// </summary>
    private void OnBecameVisible()
    {
        this.m_isInScreen = true;
    }

    /// <summary>
    /// Raises the became invisible event.
    /// </summary>
    void OnBecameInvisible()
    {
        m_isInScreen = false;
    }
}
