/*
 * Once, on the first OnGUI call, turns this object so its forward axis faces the camera's
 * horizontal heading, taken from the camera fetched in Start.
 */
using UnityEngine;


public class FlatWeb : MonoBehaviour
{

	private GameObject m_camera;
	private bool init = false;


	void Start()
	{
		m_camera = VRPresenter.Instance.GetCurCamera();
	}


	void LateUpdate()
	{

	}

	void OnGUI()
	{
		if(!init)
		{
			Transform camTransform = m_camera.GetComponent<Transform>();
			// Zeroing y keeps only the heading, so the object turns without tilting.
			Vector3 flatForward = new Vector3 (camTransform.forward.x, 0.0f, camTransform.forward.z);
			Quaternion facing = Quaternion.FromToRotation (Vector3.forward, flatForward);
			Rotation.RotateGameObjectWithQuaternion(gameObject, facing);
			init = true;
		}
	}

	void Update()
	{
		
	}
		
	bool EqualQuaternion(Quaternion lhs, Quaternion rhs)
    {
        return lhs.x == rhs.x
            && lhs.y == rhs.y
            && lhs.z == rhs.z
            && lhs.w == rhs.w;
    }
}
