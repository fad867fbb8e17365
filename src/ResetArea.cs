/*
 * Offers a gaze reset prompt when the user holds the head still without looking at any UI. The
 * prompt becomes available 5 s after start or after resuming from pause. While it is enabled, each
 * frame either hides the prompt when a gaze target exists, or compares head angles with a
 * baseline: a move beyond threathold hides it, otherwise a timer of seconds shows it. State is
 * shared through flags on ResetAreaCanvas, which must be assigned.
 */
using UnityEngine;
using System.Collections;

public class ResetArea : Teleport 
{
	public ResetAreaCanvas mResetAreaCanvas;
	private BoxCollider mCollider;
	private GameObject mCamera;
	private bool mShowAreaCanvas = false;
	public int threathold = 1;
	public float seconds = 1.0f;
	Vector3 angle = new Vector3();
	void Start ()
	{
		mCamera = VRPresenter.Instance.GetCurCamera();
		this.mCollider = GetComponent<BoxCollider>();
		StartCoroutine("_DelayStart");
		disabled(true);
	}

	private IEnumerator _DelayStart()
	{
		yield return new WaitForSeconds(5.0f);
		// Enabling clears the canvas's disabled flag and turns the collider back on.
		SetAreaCanvasDisabled(false);
	}

	void Update()
	{
		if(this.mResetAreaCanvas.m_disabled)
		{
			return;
		}
		// The angle test also runs while the canvas is showing, so a head move can dismiss it even
		// when gaze is on it.
		if(!CheckRaycast() || this.mResetAreaCanvas.mShowCanvas)
		{
			Vector3 angle1 = this.mCamera.transform.eulerAngles;
			// Each axis's shortest difference is truncated to whole degrees; a wrap such as 359 to 1
			// counts as a 2 degree move.
			if (Mathf.Abs((int)Mathf.DeltaAngle(angle.x, angle1.x)) > threathold ||
			    Mathf.Abs((int)Mathf.DeltaAngle(angle.y, angle1.y)) > threathold ||
			    Mathf.Abs((int)Mathf.DeltaAngle(angle.z, angle1.z)) > threathold)
			{
				HideAreaCanvas();
			}
			else
			{
				ShowAreaCanvas();
			}
			// The baseline only follows the head while the prompt is hidden; once shown, movement
			// is measured from where it appeared.
			if(!this.mResetAreaCanvas.mShowCanvas)
			{
				angle = angle1;
			}
		}
		else
		{
			HideAreaCanvas();
		}
	}

	void OnApplicationPause(bool bPause)
	{
		// Pausing hides and disables the prompt; resuming waits another 5 s before it can appear.
		if(bPause)
		{
			HideAreaCanvas();
			SetAreaCanvasDisabled(true);
		}
		else
		{
			StartCoroutine("_DelayStart");
		}
	}

	private bool CheckRaycast()
	{
		return PseudoGazeInputModule.GetCurrentGazeCount() > 0;
	}

	private void ShowAreaCanvas()
	{
		// mStartTimer ensures one pending show timer at a time; HideAreaCanvas stops it and clears
		// the flag.
		if(!mResetAreaCanvas.mStartTimer)
		{
			StartCoroutine("_Show");
			mResetAreaCanvas.mStartTimer = true;
		}
	}

	private void HideAreaCanvas()
	{
		if(mResetAreaCanvas.mStartTimer)
		{
			StopCoroutine("_Show");
			mResetAreaCanvas.mStartTimer = false;
		}
		
		if(!mResetAreaCanvas.mShowCanvas) return;
		
		if(mResetAreaCanvas)
		{
			mResetAreaCanvas.Hide();
		}
		
		// Hiding also disables the prompt; ResetAreaCanvas.OnDisable clears that flag again after
		// its fade-out.
		SetAreaCanvasDisabled(true);
	}

	private IEnumerator _Show()
	{
		yield return new WaitForSeconds(seconds);
		// The check is repeated after the wait in case the canvas became visible meanwhile.
		if(!mResetAreaCanvas.mShowCanvas && mResetAreaCanvas)
		{
			mResetAreaCanvas.Show();
		}
	}

	public void SetAreaCanvasDisabled(bool disabled)
	{
		this.mResetAreaCanvas.m_disabled = disabled;
		if( null != mCollider){
			this.mCollider.enabled = !disabled;
		}
	}
}
