using UnityEngine;

/// <summary>
/// The reticle's look, driven by ReticleCtrl: shown or hidden (its renderer and its children), and
/// a click animation (the Animator trigger "Click", when it has an Animator).
/// </summary>
public class Reticle : MonoBehaviour
{
    public void ShowReticle()
    {
        SetVisible(true);
    }

    public void HideReticle()
    {
        SetVisible(false);
    }

    public void Click()
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.SetTrigger("Click");
        }
    }

    private void SetVisible(bool visible)
    {
        Renderer rend = GetComponent<Renderer>();
        if (rend)
        {
            rend.enabled = visible;
        }
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(visible);
        }
    }
}
