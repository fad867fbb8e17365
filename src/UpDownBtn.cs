using UnityEngine;
using UnityEngine.UI;

public class UpDownBtn : Teleport {

	public bool goDown_ = false;	//is goDown Button?

	public GameObject scrollView_;
	public GameObject scrollBar_;


	private bool gazeStay_;
	private Scrollbar scrollScript_;//used to execute scroll behivour in real,it's as same as the one in gameobject scrollView_+
	/// <summary>
	/// Holds the realtimeSinceStartup of the last scroll step, not a frame
	/// delta.
	/// </summary>
	private float lastScrollTime_;//record the delta time of current gaze focus time and last one

	/// <summary>
	/// At most one 0.01 step per 0.3 s while gazed at, so crossing the whole 0–1 range takes about
	/// 100 steps, roughly 30 s.
	/// </summary>
	private float minScrollInterval_ = 0.3f;

	private bool GazeStay
	{
		set
		{
			gazeStay_ = value;
		}
		get
		{
			return gazeStay_;
		}
	}
		
	// Use this for initialization
	void Awake () {

		// Without scrollBar_, scrollScript_ stays null and both step methods do nothing.
		scrollScript_ = null;
		if (scrollBar_ != null)
		{
			scrollScript_ = scrollBar_.GetComponent<Scrollbar>();
		}
	}

	void Start()
	{
		// Seeded with a small frame delta, so a gaze after the first 0.3 s of runtime scrolls at
		// once.
		lastScrollTime_ = Time.deltaTime;
	}

	
	// Update is called once per frame
	void Update () {

		
	}

	public override bool OnGazeEnter()
	{
		return false;
	}

	public override void OnGazeExit()
	{
	}

	public override bool OnGazeStay(Vector3 intersectionPosition)
	{
		// Uses unscaled real time, so the rate holds when Time.timeScale changes.
		if (Time.realtimeSinceStartup - lastScrollTime_ > minScrollInterval_)
		{
			if (goDown_)
			{
				GoDownScrollStep();
			}
			else
			{
				GoUpScrollStep();
			}

			lastScrollTime_ = Time.realtimeSinceStartup;
		}
		return false;
	}

	public void GoDownScrollStep()
	{
		if (scrollScript_ != null)
		{
			float newValue = scrollScript_.value - 0.01f;
			// Rounding to two decimals stops float error building up over repeated steps. For
			// example, 0.30 - 0.01 gives 0.28999… and rounds to 0.29.
			newValue = (float)System.Math.Round (newValue, 2);
			// Clamped at 0 so the value stays in the Scrollbar range.
			scrollScript_.value = Mathf.Max(0, newValue );
		}
	}
	public void GoUpScrollStep()
	{
		if (scrollScript_ != null)
		{
			float newValue = scrollScript_.value + 0.01f;
			newValue = (float)System.Math.Round (newValue, 2);
			scrollScript_.value = Mathf.Min (1, newValue);
		}
	}
}
