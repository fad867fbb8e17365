/*
 * Drives gaze highlighting for a button built from three images. It changes its own Image colour,
 * changes an item background colour, and swaps the interact button's sprite between normal and
 * hover. Awake caches the Images, Start applies the normal look, and the gaze overrides switch the
 * look while still running the BtnAnim2 base handling, whose results they return.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GoButtonBackgroundController : BtnAnim2
{
    public GameObject itemBackground_;
    public GameObject interactBtn_;

    Image interactBtnImage_;
    Image itemBackgroundImage_;

    Image selfImage_;

    public Sprite hoverBtnImage_;
    public Sprite normalBtnImage_;
    
    public Color seflNormalColor_;
    public Color selfHoverColor_;
    public Color bkNormalColor_;
    public Color bkHoverColor_;
    void Awake()
    {
        // Caching in Awake means the Images are ready before this component's Start runs; a
        // missing object or Image simply skips its part in every handler.
        selfImage_ = gameObject.GetComponent<Image>();

        if(itemBackground_ != null)
        {
            itemBackgroundImage_ = itemBackground_.GetComponent<Image>();
        }

        if(interactBtn_ != null)
        {
            interactBtnImage_ = interactBtn_.GetComponent<Image>();
        }        
    }

    // Use this for initialization
    void Start()
    {
        if (selfImage_ != null)
        {
            selfImage_.color = seflNormalColor_;
        }

        if(itemBackgroundImage_ != null)
        {
            itemBackgroundImage_.color = bkNormalColor_;
        }

        if(interactBtnImage_ != null)
        {
            interactBtnImage_.sprite = normalBtnImage_;
        }
    }

    public override bool OnGazeEnter()
    {
        if (selfImage_ != null)
        {
            selfImage_.color = selfHoverColor_;
        }

        if(itemBackgroundImage_ != null)
        {
            itemBackgroundImage_.color = bkHoverColor_;
        }

        if(interactBtnImage_ != null)
        {
            interactBtnImage_.sprite = hoverBtnImage_;
        }

        // The hover visuals are applied before the base enter handling, whose return value is
        // passed through.
        return base.OnGazeEnter();
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        return base.OnGazeStay(intersectionPosition);
    }

    public override void OnGazeExit()
    {
        // The base exit handling runs first, and then all three images are restored to their
        // normal state.
        base.OnGazeExit();

        if (selfImage_ != null)
        {
            selfImage_.color = seflNormalColor_;
        }

        if(itemBackgroundImage_ != null)
        {
            itemBackgroundImage_.color = bkNormalColor_;
        }

        if(interactBtnImage_ != null)
        {
            interactBtnImage_.sprite = normalBtnImage_;
        }
    }
}
