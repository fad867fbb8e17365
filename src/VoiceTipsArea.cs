using UnityEngine;

/// <summary>
/// The voice tip shown a few seconds after the voice presenter starts.
/// </summary>
public class VoiceTipsArea : MonoBehaviour {
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
