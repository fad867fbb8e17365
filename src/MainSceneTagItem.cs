/*
 * A category tag in the main-scene list. It shows text, enlarges its font when focused, and shows
 * its image while gazed at. A click asks MainSceneViewController to switch to the category at its
 * stored index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneTagItem : Teleport {

    public int mIndex;

    public GameObject mImage;

    public Text mMyText;

    /// <summary>
    /// These static styles are shared by every tag. Both colors are opaque white, so focus differs
    /// only in font size: 16 when normal, 22 when focused.
    /// </summary>
    static int normalTextSize = 16 ;
    static int focusTextSize = 22;
    static Color normalTextColor = new Color(1, 1, 1, 1);
    static Color focusTextColor = new Color(1, 1, 1, 1);
    // Use this for initialization
    void Start () {
	
	}

    public void SetFocus()
    {
        if (mMyText)
        {
            mMyText.fontSize = focusTextSize;
            mMyText.color = focusTextColor;
        }
        if (mImage)
        {
            mImage.SetActive(false);
        }
           
    }

    public void SetUnFocus()
    {
        if (mMyText)
        {
            mMyText.fontSize = normalTextSize;
            mMyText.color = normalTextColor;
        }
        if (mImage)
        {
            mImage.SetActive(false);
        }
           
    }

    public void SetText(string _text)
    {
        if (mMyText)
            mMyText.text = _text;
    }

    public void SetIndex(int _index)
    {
        mIndex = _index;
    }

    public override void HandleClick()
    {
        MainSceneDataType.MainSceneButtonArgs args = new MainSceneDataType.MainSceneButtonArgs();

        args.buttonType = MainSceneDataType.EButtonType.InListSwitchCategoryButton;
        // The index comes from SetIndex and is sent as the category to switch to.
        args.index = mIndex;
        MainSceneViewController.Instance.IHandleButtonDown(args);
    }

    public override bool OnGazeEnter()
    {
        if (mImage)
        {
            mImage.SetActive(true);
        }

        return true;
    }
    public override void OnGazeExit()
    {
        if (mImage)
        {
            mImage.SetActive(false);
        }
    }
}
