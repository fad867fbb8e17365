/*
 * Debug controls for a screen object and a set of Text labels: its scale, its z distance and the
 * font size. Start reads the current values from the scene so that later steps continue from them.
 * Each Test method adds a step, applies it and writes the new value into its label. TestPlayerZoom
 * and TestImageSize change the same scale value, and TestImageSize shows the resulting image size
 * in pixels using the sizes TestLoadPic stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestCtrl : MonoBehaviour 
{
    public GameObject mObjScreen;
    public Text[] mObjTxt;

    public Text mTxtScreenDistabce;
    public Text mTxtScreenSize;
    public Text mTxtSize;

    /// <summary>
    /// Shared by TestPlayerZoom and TestImageSize, so either one moves the other's starting point.
    /// </summary>
    private float sZoomVal = 1.0f;
    private float sZVal;
    private int sTxtSizeVal;
    
	void Start () 
    {
        if (mObjScreen)
        {
            sZoomVal = mObjScreen.transform.localScale.x;
            sZVal = mObjScreen.transform.localPosition.z;
            
            if (mTxtScreenSize)
            {
                mTxtScreenSize.text = sZoomVal.ToString();
            }

            if (mTxtScreenDistabce)
            {
                mTxtScreenDistabce.text = sZVal.ToString();
            }
        }

        if (mObjTxt.Length > 0)
        {
            // The first label's size becomes the base; after the first step every label has the
            // same size.
            sTxtSizeVal = mObjTxt[0].fontSize;

            if (mTxtSize)
            {
                mTxtSize.text = sTxtSizeVal.ToString();
            }
        }

        VideoTeleport vt = FindObjectOfType<VideoTeleport>();
        if (vt)
        {
            // Stops VideoTeleport from hiding its reticle while these controls are in use.
            vt.Disable();
        }
	}

    public void TestPlayerZoom(float step)
    {
        if (mObjScreen)
        {
            sZoomVal += step;
            mObjScreen.transform.localScale = new Vector3(sZoomVal, sZoomVal, 1);
            
            if (mTxtScreenSize)
            {
                mTxtScreenSize.text = sZoomVal.ToString();
            }
        }
    }

    public void TestPlayerZ(float step)
    {
        if (mObjScreen)
        {
            sZVal += step;
            // x and y are reset to 0, so only the screen's depth along its parent's z axis
            // changes.
            mObjScreen.transform.localPosition = new Vector3(0, 0, sZVal);

            if (mTxtScreenDistabce)
            {
                mTxtScreenDistabce.text = sZVal.ToString();
            }
        }
    }

    public void TestFontSize(int step)
    {
        if (mObjTxt.Length > 0)
        {
            sTxtSizeVal += step;

            foreach(Text t in mObjTxt)
            {
                t.fontSize = sTxtSizeVal;
            }

            if (mTxtSize)
            {
                mTxtSize.text = sTxtSizeVal.ToString();
            }
        }
    }

    public void TestImageSize(float step)
    {
        if (mObjScreen)
        {
            sZoomVal += step;
            mObjScreen.transform.localScale = new Vector3(sZoomVal, sZoomVal, 1);

            // TestLoadPic sets these sizes only after an image has loaded; before that only the
            // scale changes.
            if (TestLoadPic.sWidth != 0 && TestLoadPic.sHeight != 0)
            {
                float imageW = sZoomVal * TestLoadPic.sWidth;
                float imageH = sZoomVal * TestLoadPic.sHeight;

                // Truncates toward zero; for example zoom 0.5 on a 1500x1001 image shows
                // "750/500".
                int w = (int)imageW;
                int h = (int)imageH;

                if (mTxtScreenSize)
                {
                    mTxtScreenSize.text = w.ToString() + "/" + h.ToString();
                }
            }
        }
    }
}
