/*
 * Tilts this object around x by the sum of three terms: the angle at the camera between mCPos and
 * mPlayerCtrlDPos, the angle between mSceneCtrlUPos and mSceneCtrlCPos, and mAngle. It then passes
 * that total to every ResetTipsPos and resets each one.
 */
using UnityEngine;

public class ResetScenePos : ResetPos {
	public GameObject mPlayerCtrlDPos;
	public GameObject mSceneCtrlUPos;
	public GameObject mSceneCtrlCPos;
	public GameObject mSceneCtrlDPos;
	public float mAngle;

	public override void Reset()
	{
		GameObject mainCamera = VRPresenter.Instance.GetCurCamera ();
		Vector3 vecControl = mCPos.transform.position - mainCamera.transform.position;
		Vector3 vecDifferenceFirst = mPlayerCtrlDPos.transform.position - mainCamera.transform.position;
		Vector3 vecDifferenceSecond = mSceneCtrlUPos.transform.position - mainCamera.transform.position;
		Vector3 vecDifferenceThird = mSceneCtrlCPos.transform.position - mainCamera.transform.position;
		Vector3 vecDifferenceFourth = mSceneCtrlDPos.transform.position - mainCamera.transform.position;
		float angleSecond = Vector3.Angle (vecDifferenceSecond, vecDifferenceThird);
		float angleThird = Vector3.Angle (vecDifferenceThird, vecDifferenceFourth);
		float totalAngle = Vector3.Angle (vecControl, vecDifferenceFirst) + angleSecond + mAngle;

		transform.localRotation = Quaternion.Euler(new Vector3(totalAngle, 0f, 0f));

		// FindObjectsOfTypeAll also returns inactive objects, so hidden tips take the same tilt
		// before they are shown.
		Object[] objs = Resources.FindObjectsOfTypeAll(typeof(ResetTipsPos));
		foreach (Object obj in objs) {
			ResetTipsPos posObj = (ResetTipsPos)obj;
			posObj.SetAngle(totalAngle);
			posObj.Reset();
		}
	}

}
