/*
 * Swaps the colour of this object's Image, and of the optional goButton_ Image, between
 * normalColor_ and hoverColor_ as gaze enters and leaves. Start caches both Images and applies the
 * normal colour. The gaze overrides do not call the Teleport base methods, and OnGazeStay does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FavBackgroundBtn : Teleport
{
    public Color normalColor_;
    public Color hoverColor_;
    Image image_;
    public GameObject goButton_;
    Image goButtonImage_;

    // Use this for initialization
    void Start()
    {
        image_ = gameObject.GetComponent<Image>();
        if (image_ != null)
        {
            image_.color = normalColor_;
        }

        if (goButton_ != null)
        {
            goButtonImage_ = goButton_.GetComponent<Image>();
            if (goButtonImage_ != null)
            {
                goButtonImage_.color = normalColor_;
            }
        }
    }

    public override bool OnGazeEnter()
    {
        if (image_ != null)
        {
            image_.color = hoverColor_;
        }

        if (goButtonImage_ != null)
        {
            goButtonImage_.color = hoverColor_;
        } 

        // Returns false without running the base Teleport enter handling.
        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        return false;
    }

    public override void OnGazeExit()
    {
        if (image_ != null)
        {
            image_.color = normalColor_;
        }

        if (goButtonImage_ != null)
        {
            goButtonImage_.color = normalColor_;
        }
    }
}
