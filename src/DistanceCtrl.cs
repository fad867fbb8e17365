/*
 * Places content at one of the preset depths and turns chosen objects to face the camera.
 */
using UnityEngine;

public class DistanceCtrl : MonoBehaviour {

	public GameObject[] m_AdjustDistance;
	public GameObject[] m_AdjustDirect;
	private Camera m_Camera;

	public float[] m_DistanceArr = new float[3];

	void Start () {
		m_Camera = VRPresenter.Instance.GetCurCamera().GetComponent<Camera>();
		SetDistance(Snapshot.CommonInfo.mDistanceIndex);
    }

	void Update () {
	
	}

	/// <summary>
	/// Depth is applied before facing, so LookAt uses the new positions. The index must lie within
	/// m_DistanceArr; for example, index 1 sets each object's local z to m_DistanceArr[1] and keeps
	/// x and y.
	/// </summary>
	public void SetDistance(int index)
	{
		AdjustDistance(index);
		AdjustDirect();
	}

	private void AdjustDirect()
	{
		if(m_AdjustDirect != null && m_AdjustDirect.Length > 0)
		{
			foreach(GameObject obj in m_AdjustDirect)
			{
				obj.transform.LookAt(m_Camera.transform);
				// LookAt aims forward at the camera, and the 180-degree yaw turns the front toward
				// it.
				obj.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
			}
		}
	}

	private void AdjustDistance(int index)
	{
		float fDistance = m_DistanceArr[index];
		if (m_AdjustDistance.Length > 0)
		{
			foreach(GameObject obj in m_AdjustDistance)
			{
				Vector3 v = obj.transform.localPosition;
				obj.transform.localPosition = new Vector3(v.x, v.y, fDistance);			
			}
		}
	}
}
