/*
 * Handles reset requests. ShowReset and VoiceShowReset record the trigger type, disable the gaze
 * prompt, show the reset sphere and report the countdown. ResetWorld rotates each listed object
 * and the object tagged "Content" to the camera's rotation, and stores that rotation in
 * VRPresenter.rot. It also reports completion when a shown reset is pending and re-enables the
 * prompt. SetAreaCanvasDisabled forwards its flag. One frame after start, an initial rotation is
 * applied.
 */
using UnityEngine;
using System.Collections;

public class ResetPresenter : CommonPresenter<EResetAction> 
{
	public GameObject[] resetObject;
	private GameObject mCamera;
	public GameObject resetSphere;
	private ResetArea mResetArea;
	private ReportReset.TYPE mType;
	/// <summary>
	/// Set when a reset countdown is shown, so ResetWorld reports completion once, with the stored
	/// type.
	/// </summary>
	private bool mbShowReset = false;

	public override void Handle_Common_Start()
	{
		this.mCamera = VRPresenter.Instance.GetCurCamera();
		this.mResetArea = GetComponentInChildren<ResetArea>();
		StartCoroutine("DelayInit");
	}

	public override void Handle_CommonRequest(object sender, Request<EResetAction> request)
	{
		switch(request.action)
		{
		case EResetAction.ShowReset:
		{
			// A ShowReset request must be sent as Request<EResetAction, ReportReset.TYPE>, or this
			// cast throws.
			Request<EResetAction, ReportReset.TYPE> request2 = (Request<EResetAction, ReportReset.TYPE>)request;
			this.mType = request2.data;
			this.mResetArea.SetAreaCanvasDisabled(true);
		}
			OnStartReset();
			this.mbShowReset = true;
			// Only click-triggered resets report a start; gaze and voice only report the
			// countdown.
			if(this.mType == ReportReset.TYPE.CLICK)
				ReportReset.ReportStartReset ();	// -- 上报开始重置
			ReportReset.ReportShowCountDown ();
		break;
			
		case EResetAction.VoiceShowReset:
			this.mType = ReportReset.TYPE.VOICE;
			this.mResetArea.SetAreaCanvasDisabled(true);
			OnStartReset();
			this.mbShowReset = true;
			ReportReset.ReportShowCountDown ();
			break;
		case EResetAction.ResetWorld:
			// resetObject and the camera must be present, or the request is ignored and the prompt
			// stays disabled.
			if(this.resetObject == null || mCamera == null) break;

			if (this.mbShowReset ) {
				ReportReset.ReportFinish( this.mType) ;
				this.mbShowReset = false ;
			}
			ResetWorld (this.mCamera.transform.rotation);
			this.mResetArea.SetAreaCanvasDisabled(false);
			break;

		case EResetAction.SetAreaCanvasDisabled:
			{
				Request<EResetAction, bool> request2 = (Request<EResetAction, bool>)request;
				this.mResetArea.SetAreaCanvasDisabled(request2.data);
			}
			break;
		}
	}
	
	void OnApplicationPause(bool bPause)
	{
	}

	private void OnStartReset()
	{
		if(resetSphere)
		{
			resetSphere.SetActive(true);
		}
		else
		{
		}
	}
	
	private void ResetWorld(Quaternion rotation)
	{
		if(this.resetObject == null)return;
		// Every element of resetObject must be non-null.
		foreach(GameObject go in resetObject) {
			go.transform.rotation = rotation;
		}
		ResetMainSceneContent(rotation);
		VRPresenter.Instance.rot = rotation;
	}

	private void ResetMainSceneContent(Quaternion rotation)
	{
		GameObject go = GameObject.FindGameObjectWithTag("Content");
		if(go != null)
		{
			go.transform.rotation = rotation;
		}
	}

	private Quaternion GetQuaternion()
	{
		Quaternion r = VRPresenter.Instance.rot;
		// After the 3D scene, only the camera's yaw is kept: a camera at (20, 90, 5) gives (0, 90,
		// 0). Otherwise the stored VRPresenter.rot is reused.
		if(VRPresenter.Instance.mSceneSwitcher.GetLastScene() == SceneSwitcher.SceneEnum.En3DScene)
		{
			r = mCamera.transform.rotation;
			Vector3 vangle = r.eulerAngles;
			r = Quaternion.Euler(new Vector3(0, vangle.y, 0));
		}
		return r;
	}
	
	private IEnumerator DelayInit()
	{
		// Waiting one frame defers the initial rotation until after the first frame's start-up
		// code has run.
		yield return null;
		ResetWorld(GetQuaternion());
	}
}
