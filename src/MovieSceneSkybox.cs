/*
 * Sets the shared skybox lightness to one fixed value when this component starts and to another
 * when it is destroyed.
 */
using UnityEngine;
 
 public class MovieSceneSkybox : MonoBehaviour {
 
     public Material mSkybox;
     private Color mPreSkyboxColor;
 
     void Start () {
      VRPresenter.Instance.ApplySkyboxLightness(0.48600003f);
     }
     void OnDestroy()
     {
         VRPresenter.Instance.ApplySkyboxLightness(0.81f);
     }
 }
