/*
 * Tints its mesh's material with the sphere colour from the stored brightness at start, and hides
 * its object when BrightnessParam.bEnableSphere is off.
 */
using UnityEngine;

public class BrightnessSphere : MonoBehaviour {
    // Use this for initialization
    public void Start () {
        UpdateColor();

        if(!BrightnessParam.bEnableSphere) {
            gameObject.SetActive(false);
        }
    }      

    public void SetColor(Color c) {
        GetComponent<MeshRenderer>().material.color = c;
    }

    private void UpdateColor() {
        SetColor(BrightnessPresenter.GetBrightnessColorSphere());
    }
}
