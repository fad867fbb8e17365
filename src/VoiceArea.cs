/*
 * Unity component whose SetActive call shows or hides its entire GameObject, children included.
 */
using UnityEngine;

public class VoiceArea : MonoBehaviour {
	public VoiceArea () {
		
	}
	
	
	public void SetActive(bool active) {
		gameObject.SetActive (active);
	}
}
