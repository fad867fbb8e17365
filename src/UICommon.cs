/*
 * Draws a Settings button at the bottom centre and an Exit button at the top centre with
 * immediate-mode GUI. Both are hidden while the headset sensor event reports a value above zero.
 * The handler is added in Start and removed in OnDestroy, so it is not called after the object is
 * gone.
 */
using UnityEngine;

public class UICommon : MonoBehaviour 
{
    public GUISkin m_skin;

    /// <summary>
    /// Static, so every UICommon instance shows or hides its buttons together.
    /// </summary>
    static private bool mShowUIBtn = true;
    private Texture mMasking;
	void Start () 
    {
        VRPresenter.Instance.eHandleEventSensorClose += EHandleEventSensorClose;
        mMasking = (Texture2D)Resources.Load("Images/Masking");
	}

    void OnDestroy()
    {
        VRPresenter.Instance.eHandleEventSensorClose -= EHandleEventSensorClose;
    }
    
    public void EHandleEventSensorClose(object sender, EventSensorClose args)
    {
        if (args.sensorClose > 0)
        {
            mShowUIBtn = false;
        }
        else
        {
            mShowUIBtn = true;
        }
    }
	
	void Update () 
    {
	    
	}
    
    void OnGUI()
    {
        GUI.skin = m_skin;
        // While the sensor reports the headset closed, no button is drawn.
        if (!mShowUIBtn)
        {
            return;
        }

        int screenW = Screen.width;
        int screenH = Screen.height;
        
        //设置
        int w1 = 490;
        int h1 = 100;

        //退出
        int w2 = 490;
        int h2 = 100;

        int bottomOffset = 0;

        // Centred horizontally: on a 1920-wide screen the left edge is 960 - 245 = 715; the last
        // argument names the skin style drawn.
        if (GUI.Button(new Rect(screenW / 2 - w1 / 2, screenH - h1 - bottomOffset, w1, h1), string.Empty, "Settings"))
        {
            OnClickSettings();
        }
        
        // bottomOffset is 0, so this button sits at the very top of the screen.
        if (GUI.Button(new Rect(screenW / 2 - w2 / 2, bottomOffset, w2, h2), string.Empty, "Exit"))
        {
            OnClickExit();
        }
    }

    private void OnClickSettings()
    {
        PresenterCall2D.launchGlassSetting();
    }

    private void OnClickExit()
    {
        VRPresenter.Instance.exit();
    }
}
