using UnityEngine;

public class VoiceSphere : MonoBehaviour {
    private void Start()
    {
        SetColor(new Color(0.0f, 0.0f, 0.0f, 1.0f));
    }

    /// <summary>Makes this GameObject visible</summary>
    /// <param name="active">True to be visible.</param>
    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public void SetColor(Color c)
    {
        // Reading material clones it for this sphere only; throws if no MeshRenderer is attached.
        this.GetComponent<MeshRenderer>().material.color = c;
    }
}
