/*
 * Sets this object's local height from the angle at the camera between mCPos and mSceneCtrlDPos,
 * plus mAngle. The height is -tan(angle)·mOffset clamped to the range -80..-37. For example, 45
 * degrees with mOffset 50 gives -50.
 */
using UnityEngine;

public class ResetEnvironPos : ResetPos {
	public GameObject mSceneCtrlDPos;
	public float mAngle;

	public override void Reset()
	{
		GameObject mainCamera = VRPresenter.Instance.GetCurCamera ();
		Vector3 vecControl = mCPos.transform.position - mainCamera.transform.position;
		Vector3 vecDifference = mSceneCtrlDPos.transform.position - mainCamera.transform.position;

		float totalAngle = Vector3.Angle (vecControl, vecDifference) + mAngle;
		float totalHightRatio = Mathf.Tan(Mathf.Deg2Rad * totalAngle);

		Vector3 newPos = transform.localPosition;
		newPos.Set(newPos.x, Mathf.Clamp(-totalHightRatio * mOffset, -80f, -37f), newPos.z);
		transform.localPosition = newPos;
	}

}
