/*
 * Culls this object's CanvasRenderer on enable, so the object stays active but is not drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class UtilsNotRender : MonoBehaviour 
{
    void OnEnable()
    {
        CanvasRenderer cr = GetComponent<CanvasRenderer>();
        if(null != cr)
        {
            cr.cull = true;
        }
    }
}
