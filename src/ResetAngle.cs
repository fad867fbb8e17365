/*
 * Shows a countdown while the head holds still and resets the world orientation when it finishes.
 * Each frame the camera's Euler angles are compared with a stored baseline: a move larger than
 * threathold on any axis restarts the countdown, otherwise time advances. The progress image and
 * number sprite follow it. When time passes seconds, a ResetWorld request is sent and the sphere
 * is hidden. If duration passes maxDuration, a failed reset is reported and the sphere hidden. The
 * sphere is also turned to match the camera each frame.
 */
using UnityEngine;

public class ResetAngle : MonoBehaviour 
{
	/// <summary>
	/// Degrees per axis; angle differences are truncated to whole degrees before comparing.
	/// </summary>
	public int threathold = 5;
	public int seconds = 5;
	public int maxDuration = 20;
	private GameObject mCamera;
	public GameObject mResetSphere;
	public Sprite[] num;
	public UnityEngine.UI.Image progress;
	public UnityEngine.UI.Image number;
	Vector3 angle = new Vector3();
	private float time = 0;	// 时间/s
	private float duration = 0;	// 无操作时间/s
	// Use this for initialization
	void Start () 
	{
		this.mCamera = VRPresenter.Instance.GetCurCamera();
		ResetAnimation();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// duration is cleared by the same ResetAnimation call that clears time, so it only builds
		// up while that reset does not happen.
		duration += Time.deltaTime;
		if(duration > maxDuration)
		{
			ReportReset.ReportResetFailed ();
			Quit();
		}
		if(time > seconds)
		{
			Quit ();
		}
		if(this.mCamera == null || this.mResetSphere == null) return;
		Vector3 _angle = this.mCamera.transform.eulerAngles;
		// Each axis's shortest difference counts, so 359 to 1 is a move of 2 degrees.
		if (Mathf.Abs((int)Mathf.DeltaAngle(angle.x, _angle.x)) > threathold ||
		    Mathf.Abs((int)Mathf.DeltaAngle(angle.y, _angle.y)) > threathold ||
		    Mathf.Abs((int)Mathf.DeltaAngle(angle.z, _angle.z)) > threathold)
		{
			this.ResetAnimation();
			angle = _angle;
		}
		else
		{
			ContinueAnimation();
		}
		this.mResetSphere.transform.rotation = this.mCamera.transform.rotation;
	}

	private void ResetAnimation()
	{
		if(this.number == null) return;
		if(this.num.Length == 0) return;
		if(this.mCamera == null || this.mResetSphere == null)return;
		angle = this.mCamera.transform.eulerAngles;
		// The countdown starts from the last sprite in num.
		this.number.sprite = this.num[this.num.Length - 1];
		time = duration = 0;
	}

	private void ContinueAnimation()
	{
		if(this.progress == null)return;
		if(this.number == null)return;
		if(this.num.Length == 0)return;
		if(time > seconds)
		{
			ResetWorld();
		}
		else
		{
			progress.fillAmount = time / seconds;
			// Example: seconds 5 with 5 sprites gives 1 s spans. At time 0.5 the loop reaches i 4
			// (start 0) and shows num[4]; past time 4, i 0 matches and num[0] shows. Sprites
			// therefore run from last to first.
			float spriteSpan = (float)seconds / (float)num.Length;
			for (int i = 0; i < this.num.Length; i++) 
			{
				float spriteStart = seconds - (i + 1) * spriteSpan;
				if(time > spriteStart)
				{
					number.sprite = this.num[i];
					break;
				}
			}
			time += Time.deltaTime;
		}
	}

	/// <summary>
	/// After requesting the reset it restarts the countdown, so a held pose would trigger again
	/// after another full countdown.
	/// </summary>
	private void ResetWorld()
	{
		Request<EResetAction> request = new Request<EResetAction> (EResetAction.ResetWorld);
		VRPresenter.Instance.Request (request);
		ReportReset.ReportResetSuccess ();
		ResetAnimation ();
	}

	private void Quit()
	{
		if(this.mResetSphere == null)return;
		this.mResetSphere.SetActive(false);
	}
	
}
