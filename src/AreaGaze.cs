/*
 * Finds where the camera's forward ray meets each target's distance while the view is within
 * m_MaxAngle of that target. Init caches, once, the camera and each target's direction and
 * distance from it. LateUpdate then compares the current forward vector with every cached
 * direction and passes the index and that point to the virtual Gazing, which subclasses override.
 */
using UnityEngine;

public class AreaGaze : MonoBehaviour
{
    // cache camera
    private GameObject m_Camera;
    //显示的目标
    public GameObject[] m_targetObject;

    /// <summary>
    /// Indexed like m_targetObject and filled only in Init, so movement after that is not seen.
    /// </summary>
    private Vector3[] m_fDirection;
    private float[] m_fDistance;
    private int m_Length;
    public float m_MaxAngle = 60;         // 注视角度

	// Use this for initialization
	void Start ()
    {
        Init();	
	}

    protected void Init()
    {
        m_Camera = VRPresenter.Instance.GetCurCamera();

        m_Length = m_targetObject.Length;
        
        m_fDirection = new Vector3[m_Length];
        m_fDistance = new float[m_Length];
        for (int i = 0; i < m_Length; i++)
        {
            GameObject obj = m_targetObject[i];
            m_fDirection[i] = (obj.transform.position - m_Camera.transform.position);
            m_fDistance[i] = Vector3.Distance(obj.transform.position, m_Camera.transform.position);    
        }
    }

    void LateUpdate()
    {
        for (int i = 0; i < m_Length; i++)
        {
            GameObject obj = m_targetObject[i];
            Vector3 direction = m_fDirection[i];
            float distance = m_fDistance[i];
    
            Vector3 forward = m_Camera.transform.forward;

            Debug.DrawRay(m_Camera.transform.position, 10 * forward, Color.red);
            Debug.DrawRay(m_Camera.transform.position, 10 * direction, Color.green);
    


            float angle = Vector3.Angle(direction, forward);
            if (angle < m_MaxAngle)      // 小于最大角度
            {       
                // Dividing by cos puts the point on the plane through the target that faces the
                // camera: a distance of 10 at 60 degrees gives 20, and at 0 degrees gives 10.
                float fRadius = distance / Mathf.Cos(Mathf.Deg2Rad * angle);
                Vector3 intersectionPosition = m_Camera.transform.position + forward * fRadius;

                Gazing(i, intersectionPosition);
            }
        }
    }

    //看到了
    protected virtual void Gazing(int index, Vector3 intersectionPosition)
    {
        
    }
}
