using UnityEngine;

/// <summary>
/// Presenter for the picture browser with no behaviour of its own.
/// </summary>
public class PicBrowserPresenter : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
