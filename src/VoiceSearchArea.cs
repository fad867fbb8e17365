using UnityEngine;

public class VoiceSearchArea : MonoBehaviour {
    /// <summary>Makes this GameObject visible</summary>
    /// <param name="active">True to be visible.</param>
    public void SetActive(bool active)
    {
        // Deactivating also hides child objects and stops this object's Update calls.
        this.gameObject.SetActive(active);
    }
}
