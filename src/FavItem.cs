/*
 * Represents one bookmark row. It stores a title and URL, mirrors the title into its Text, shows
 * an icon, and on GoVisitUrl hands the URL to the WebPresenter.
 */
using UnityEngine;
using UnityEngine.UI;

public class FavItem : MonoBehaviour
{
    public Text text_;
    public Image image_;
    public Sprite defaultImage_;
    string title_;
    string url_;
    public string Title
    {
        get
        {
            return title_;
        }
        set
        {
            // The setter also writes the label, so a row refilled by the scroll presenter updates
            // its text immediately.
            title_ = value;
            if (text_ != null)
            {
                text_.text = title_;
            }
        }
    }
    public string Url
    {
        get
        {
            return url_;
        }
        set
        {
            url_ = value;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// A null sprite shows defaultImage_, so a recycled row does not keep an earlier bookmark's
    /// icon.
    /// </summary>
    public void SetFavIcon(Sprite sprite)
    {
        if(image_ != null)
        {
            image_.sprite = sprite != null ? sprite : defaultImage_;
            // Resetting to white keeps the sprite untinted whatever colour the Image had before.
            image_.color = Color.white;
        }
    }

    public void GoVisitUrl()
    {
        // Looked up by object name on every click; if nothing is found, the click is ignored.
        GameObject webPresenterObj = GameObject.Find("WebPresenter");
        if (!webPresenterObj)
            return;

        WebPresenter webPresenter = webPresenterObj.GetComponent<WebPresenter>();
        if (webPresenter)
        {
            webPresenter.OnLoadBookmarkUrl(url_);
        }
    }
}
