/*
 * Rotates around x by the angle last passed to SetAngle. The angle is zero until then.
 */
using UnityEngine;

public class ResetTipsPos : ResetPos {
	private float mAngle;

	public void SetAngle(float mAngle)
	{
		this.mAngle = mAngle;
	}

	public override void Reset()
	{
		transform.localRotation = Quaternion.Euler(new Vector3(mAngle, 0f, 0f));
	}

}
