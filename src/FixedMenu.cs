using UnityEngine;

/// <summary>
/// Keeps the menu on a horizontal circle around the camera and drags it along once the head yaw
/// moves more than MaxYaw away from it.
/// </summary>
public class FixedMenu : MonoBehaviour {

	public float MaxYaw = 15.0f;
	public float MaxShowYaw = 10.0f;
	
	private GameObject m_Camera;
	private float distance;
	private FixedMenuHelper m_fixMenuHelper;


	private Transform transform;

	//virtual gameobj
	private GameObject m_gameobject;
	//fixed camera direction Gameobj for move 
	private GameObject m_gameobjectMove;

	private bool m_reset;
	
	void Start () {
		m_Camera = VRPresenter.Instance.GetCurCamera();
		
		transform = GetComponent<Transform>();
		transform.LookAt(m_Camera.transform);
		transform.Rotate (new Vector3(0.0f, 180.0f, 0.0f));
		
		m_fixMenuHelper = GetComponent<FixedMenuHelper>();
		
		//init pos
		m_gameobject = new GameObject();
		// The pivot takes the camera's x and z at the menu's height, so the distance measured next
		// is the horizontal radius.
		m_gameobject.transform.position = new Vector3(m_Camera.transform.position.x,
		                                              transform.position.y,
		                                              m_Camera.transform.position.z);
		//init camera direaction for cantrl move
		m_gameobjectMove = new GameObject();
		m_gameobjectMove.transform.position = m_gameobject.transform.position;
		//distance
		distance = Vector3.Distance(m_gameobject.transform.position, transform.position);
	}
	
	void LateUpdate () {
		//keep a virtual transform to record the camera yaw,calc the angle between the 
		//virtual menu to camera

		
		//1.calc the camera angle view direction
		Vector3 rotV3 = m_Camera.transform.rotation.eulerAngles;
		// Only the yaw is kept, so tilting or rolling the head does not move the menu.
		m_gameobject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, rotV3.y, 0.0f));
		Vector3 camDirection = m_gameobject.transform.forward;
		//2.calc angle camera and menu
		Vector3 posDir = transform.position - m_gameobject.transform.position;
		
		Vector3 targetPos =camDirection;
		
		//calc the vector<virtualCamPos,ScreenCenter>
		Debug.DrawRay(m_gameobject.transform.position,  10* camDirection, Color.red);
		//calc the vector<virtualCamPos,targetPos>
		Ray ray = new Ray(m_gameobject.transform.position, posDir);
		Debug.DrawRay(ray.origin,  10 * ray.direction, Color.green);
		
		//get angle between 2 vector
		m_gameobjectMove.transform.LookAt(transform.position);
		float sign = 1f;
		float angle = Vector3.Angle(posDir, camDirection);

		Vector3 pos = m_gameobject.transform.position + camDirection*distance;
		// The controls are shown only when the real camera looks within MaxShowYaw of the spot
		// straight ahead.
		float CurPosAngle = Vector3.Angle(m_Camera.transform.forward,
		                                  (pos-m_Camera.transform.position));

		if (CurPosAngle < MaxShowYaw)
		{
			m_fixMenuHelper.ShowBtnArea();
		}
		else
		{
			m_fixMenuHelper.HideBtnArea();
		}
		
		// The sign of the cross product's y tells left from right, since Vector3.Angle is always
		// positive.
		if (Vector3.Cross(posDir,camDirection).y < 0)
		{
			sign = -1f;
		}

		if(m_reset == false)
		{
			if (angle > MaxYaw)
			{
				//rotation the menu for a reason angle
				m_gameobjectMove.transform.Rotate(0,(angle - MaxYaw) * sign,0);
				Debug.DrawRay(m_gameobjectMove.transform.position, 10 * m_gameobjectMove.transform.forward, Color.gray);
				//update target pos of UI
				targetPos = m_gameobjectMove.transform.forward;
				pos = m_gameobject.transform.position + targetPos*distance;
				transform.position = pos;
			}
		}
		else
		{
			// A reset snaps the menu to straight ahead once, then returns to following.
			transform.position = pos;
			m_reset = false;
		}
		transform.LookAt(m_Camera.transform);
		transform.Rotate(new Vector3(0f, 180f, 0f));
	}

	public void Reset()
	{
		m_reset = true;
	}
}
