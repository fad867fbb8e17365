using UnityEngine;
using UnityEngine.UI;


public class SetSliderValueController : MonoBehaviour {

	public InputField input_;
	public Slider slider_;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Empty or unparsable text yields 0, which the slider then clamps to its own range.
	/// </summary>
	private float GetInputValue()
	{
		float v = .0f;
		if (input_ == null)
			return v;

		if (!float.TryParse(input_.text, out v))
			v = .0f;
		return v;
	}

	public void SetSliderValue()
	{
		if (slider_ != null)
		{
			slider_.value = GetInputValue();
		}
	}
}
