/*
 * Reset prompt canvas whose public flags are driven by ResetArea. Enabling it forces gaze input on
 * and the controller off, then fades in and reports that the tip was shown. Disabling restores the
 * gaze preference saved at Start and clears all three flags. While active, it turns its parent to
 * match the camera each frame. StartReset hides the prompt and sends a gaze-type ShowReset
 * request.
 */
using UnityEngine;
using System.Collections;

public class ResetAreaCanvas : MonoBehaviour 
{
	/// <summary>
	/// While true, ResetArea skips all checks and will not show the prompt.
	/// </summary>
	public bool m_disabled = true;
	public bool mStartTimer = false;
	public bool mShowCanvas = false;
	private GameObject mCamera;
	private GameObject mParent;
	private BtnColorCtrl mBtnColorCtrl;
	private bool mEnableGaze = true;
	void Awake()
	{
		if (!mCamera)
			mCamera = VRPresenter.Instance.GetCurCamera();
		if (!mParent)
			mParent = gameObject.transform.parent.gameObject;
		if(!mBtnColorCtrl)mBtnColorCtrl = this.GetComponent<BtnColorCtrl>();
	}

	void Start()
	{
		// Saved once so OnDisable can restore the user's input mode after the prompt forced gaze
		// on.
		mEnableGaze = InputParam.bEnableGaze;
	}

	void OnEnable()
	{
		mShowCanvas = true;
		PseudoReticle.bEnableGaze = true;
		InputParam.bEnableController = false;
		StartCoroutine("_Show");
	}

	void OnDisable()
	{
		StopCoroutine("_Show");
		mStartTimer = false;
		mShowCanvas = false;
		m_disabled = false;
		PseudoReticle.bEnableGaze = mEnableGaze;
		InputParam.bEnableController = !mEnableGaze;
	}

	void Update()
	{
		this.mParent.transform.rotation = mCamera.transform.rotation;
	}

	public void Show()
	{
		// Awake and Update are called by hand so the camera, parent and colour control are found
		// and the facing is set before activation, even if Awake has not run yet.
		Awake();
		Update();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		if(mShowCanvas)
		{
			StopCoroutine("_Show");
			// The fade-out ends by deactivating the object, which runs OnDisable and resets the
			// flags and input mode.
			StartCoroutine("_Hide");
		}
	}

	private IEnumerator _Show()
	{
		mBtnColorCtrl.SetAllAlpha(0.0f);
		yield return mBtnColorCtrl.WaitForAlphaAnimationDone(0.0f, 1.0f, 0.1f);
		ReportReset.ReportShowTips (); // 上报 -- 开始重置的提示
	}

	private IEnumerator _Hide()
	{
		mBtnColorCtrl.SetAllAlpha(1.0f);
		yield return mBtnColorCtrl.WaitForAlphaAnimationDone(1.0f, 0.0f, 0.1f);
		gameObject.SetActive(false);
	}
	
	public void StartReset()
	{
		Hide(); // 先隐藏提示，然后触发一个重置事件
		// The GAZE type tells ResetPresenter not to send the start-reset report that a click
		// would.
		Request<EResetAction, ReportReset.TYPE> request = new Request<EResetAction, ReportReset.TYPE> (EResetAction.ShowReset, ReportReset.TYPE.GAZE);
		VRPresenter.Instance.Request (request);
    }
}
