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

	/// <summary>
	/// Runs once; the camera heading is projected on the horizontal plane so the panel faces the
	/// viewer without tilting.
	/// </summary>
	void OnGUI()
	{
		if(!init)
		{
			Transform tempT = m_camera.GetComponent<Transform>();
			// If the camera looks straight up or down this vector is near zero and the rotation is
			// undefined.
			Vector3 temp_target = new Vector3 (tempT.forward.x, 0.0f, tempT.forward.z);
			Quaternion tempQuat = Quaternion.FromToRotation (Vector3.forward, temp_target);
			Rotation.RotateGameObjectWithQuaternion(gameObject, tempQuat);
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
