/*
 * Applies renderQueue to this object's renderer material on Awake and applies it again whenever
 * the field changes.
 */
using UnityEngine;

public class RenderQueueSetter : MonoBehaviour
{
    public int renderQueue;
    
    /// <summary>
    /// Last value applied, so Update writes the material only when renderQueue differs from it.
    /// </summary>
    private int PrerenderQueue;
    
    public void Awake()
    {
        PrerenderQueue = renderQueue;
        this.gameObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
    }
    
    // Update is called once per frame
    void Update ()
    {
        if(PrerenderQueue != renderQueue)
        {
            PrerenderQueue = renderQueue;
            this.gameObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
        }
    }
}
