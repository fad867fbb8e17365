/*
 * On enable or disable, hides the video control; on enable it also shows one of two button areas,
 * chosen from the reticle material's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebControlBthSelect : MonoBehaviour {
	
	public GameObject mRectile3D;
	public GameObject mBtnAreaWithRectile;
	public GameObject mBtnAreaWithoutRectile;
	public GameObject mBtnVideoControl;
	public GameObject mVideoCtrl;

	// Use this for initialization
	void Start () {

	}


	void OnEnable()
	{
		mVideoCtrl.SetActive (false);
		if (mRectile3D)
		{
			float prog = mRectile3D.GetComponent<MeshRenderer>().material.GetFloat("_SetAlpha");
			bool showarea = true;
			// Any alpha below 1, such as 0.5 mid-fade, counts as no reticle and shows the area
			// without it and no video button.
			if (prog < 1.0f) {
				showarea = false;
			} else {
				showarea = true;
			}

			if (mBtnAreaWithRectile && mBtnAreaWithoutRectile) {
				mBtnAreaWithRectile.SetActive (showarea);
				mBtnAreaWithoutRectile.SetActive (!showarea);
				mBtnVideoControl.SetActive (showarea);
			}
		}

	}

	void OnDisable()
	{
		mVideoCtrl.SetActive (false);
	}

	// Update is called once per frame
	void Update () {

	}
}
