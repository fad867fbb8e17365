/*
 * On Awake, creates the VRPresenter and AndroidInfo instances through their Create methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class Helloworld : MonoBehaviour {
	void Awake() {
        VRPresenter.Create();
        AndroidInfo.Create();
    }
	void OnDestroy() {
	}

	void Update () {

	}
}
