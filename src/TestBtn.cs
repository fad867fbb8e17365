/*
 * Gaze button that nudges one TestCtrl setting up or down. Start picks a step size from the test
 * type and the x1/x10 choice, and negates it when mAdd is false. Zoom, distance and image-size
 * steps are applied on every OnGazeStay call, so they keep changing while the button is gazed at.
 * Font size changes once per HandleClick.
 */
using UnityEngine;

public class TestBtn : Teleport
{
    public enum TESTTYPE 
    {
        TEST_ZOOM,
        TEST_Z,
        TEST_FONTSIZE,
        TEST_IMAGESIZE,
    }

    public enum TESTXTYPE
    {
        TEST_X1,
        TEST_X10,
    };

    public TESTTYPE mTestType;
    public TESTXTYPE mTestXType;
    public bool mAdd = true;

    /// <summary>
    /// Signed amount passed to TestCtrl; for example TEST_Z with TEST_X10 and mAdd false gives
    /// -0.05.
    /// </summary>
    private float mStep;
    private TestCtrl mTestCtrl;

	void Start () 
    {
        // Searches this object and then its parents, so the button must sit on or under the
        // TestCtrl object.
        mTestCtrl = GetComponentInParent<TestCtrl>();

        if (mTestType == TESTTYPE.TEST_ZOOM)
        {
            if (mTestXType == TESTXTYPE.TEST_X1)
            {
                mStep = 0.001f;
            }
            else if (mTestXType == TESTXTYPE.TEST_X10)
            {
                mStep = 0.01f;
            }
        }
        else if (mTestType == TESTTYPE.TEST_Z)
        {
            if (mTestXType == TESTXTYPE.TEST_X1)
            {
                mStep = 0.005f;
            }
            else if (mTestXType == TESTXTYPE.TEST_X10)
            {
                mStep = 0.05f;
            }
        }
        else if (mTestType == TESTTYPE.TEST_FONTSIZE)
        {
            // Font size ignores mTestXType and always steps by one point.
            mStep = 1;
        }
        else if (mTestType == TESTTYPE.TEST_IMAGESIZE)
        {
            if (mTestXType == TESTXTYPE.TEST_X1)
            {
                mStep = 0.005f;
            }
            else if (mTestXType == TESTXTYPE.TEST_X10)
            {
                mStep = 0.05f;
            }
        }

        if (!mAdd)
        {
            mStep *= -1;
        }
	}

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        if (mTestType == TESTTYPE.TEST_ZOOM)
        {
            mTestCtrl.TestPlayerZoom(mStep);
        }
        else if (mTestType == TESTTYPE.TEST_Z)
        {
            mTestCtrl.TestPlayerZ(mStep);
        }
        else if (mTestType == TESTTYPE.TEST_IMAGESIZE)
        {
            mTestCtrl.TestImageSize(mStep);
        }
        return true;
    }

    public override void HandleClick()
    {
        if (mTestType == TESTTYPE.TEST_FONTSIZE)
        {
            // The cast is exact because the font step is always 1 or -1.
            mTestCtrl.TestFontSize((int)mStep);
        }
    }
}
