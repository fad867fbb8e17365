/*
 * Fills a progress image over the given seconds while gazed at and empties it on gaze exit; gaze
 * handlers return false while the button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class WebControlPictureBtnHover : BtnAnim2 {
	public Image progress;
	public float seconds = 5.0f;
	private float time = 0.0f;
	private bool isShowProgress = false;

	// Use this for initialization
	void Start () {
		m_enableTextForever = false;
	}

	void Update () {
		if (isShowProgress && progress)
		{
			time += Time.deltaTime;
			// Image clamps fillAmount to 0..1, so it stays full past the time limit; for example,
			// 2.5 s of 5 fills half.
			progress.fillAmount = time / seconds;
		}
	}

	public override bool OnGazeEnter()
	{
		base.OnGazeEnter();
		if (m_disabled)
		{
			return false;
		}

		isShowProgress = true;

		return true;
	}

	public override bool OnGazeStay (Vector3 intersectionPosition)
	{
		base.OnGazeStay (intersectionPosition);
	
		return !m_disabled;
	}

	public override void OnGazeExit()
	{
		base.OnGazeExit ();

		isShowProgress = false;

		time = 0.0f;
		if (progress)
		{
			progress.fillAmount = 0.0f;
		}

		if (m_disabled)
		{
			return;
		}
	}
}
