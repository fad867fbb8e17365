/*
 * Tags a UI object with a voice-status role and lets callers show, hide or retitle it.
 */
using UnityEngine;
using UnityEngine.UI;



public class VoiceStatusType : MonoBehaviour {

	public StatusType	mStatusType;
	public enum StatusType
	{
		StatusArea,
		InputText,
		StatusText,
		ErrorText,
		RecText1,
		RecText2,
		RecText3,
		TypeMax,
	}

	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}

	public void SetText(string text)
	{
		Text   tmp = this.gameObject.GetComponent<Text>();
		// Does nothing when this object has no Text component.
		if(tmp)
		{
			tmp.text = text;
		}
	}

}
