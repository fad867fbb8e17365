/*
 * Connects a Unity scene to the EagleMgr recognizer singleton. It registers itself as a listener
 * for this object's lifetime, turns status codes and recognized text into two strings, and copies
 * them to the stat and disp labels each frame in Update. The button handlers forward straight to
 * EagleMgr calls.
 */
using UnityEngine;
using Assets.eagleeyes;

public class VoiceBridge : MonoBehaviour, EagleListener {

    private string statStr;
    private string dispStr;
    public UnityEngine.UI.Text stat;
    public UnityEngine.UI.Text disp;


    void Start()
    {
        EagleMgr.getInstance().addListener(this);
    }

    void OnDestroy()
    {
        EagleMgr.getInstance().removeListener(this);
    }

    public void OnCmd(int origin)
    {
        // Only the top four bits pick the status, and LISTEN_WAVE masks the rest with EAGLE_MASK
        // for its level. A code matching no case leaves the previous status text in place.
        long state = origin & 0xf0000000;

        switch (state)
        {
        case Notify.NO_NET:
            {
                statStr = "没有网络";
                break;
            }
        case Notify.NO_SOUND:
            {
                statStr = "没有声音";
                break;
            }
        case Notify.NO_PERMISSION:
            {
                statStr = "没有权限";
                break;
            }
        case Notify.LISTEN_START:
            {
                statStr = "开始监听";
                break;
            }
        case Notify.LISTEN_END:
            {
                statStr = "监听结束";
                break;
            }
        case Notify.LISTEN_WAVE:
            {
                statStr = "音量大小 " + (origin & Notify.EAGLE_MASK);
                break;
            }
        default:
            break;
        }
    }

    public void OnString(string str)
    {
        // Text starting with a colon is shown with a final prefix, so ":abc" displays "final:abc".
        // The two control checks below match only such colon strings and run after the display
        // text is set.
        if (str.StartsWith(":"))
        {
            dispStr = "final" + str;
        }
        else
        {
            dispStr = str;
        }
        if (str.Equals(":大声"))
        {
            // 更大声写在这里
            EagleMgr.getInstance().control(Instructions.USE_LOUD);
        }
        if (str.Equals(":均衡"))
        {
            // 声音变均衡写在这里
            EagleMgr.getInstance().control(Instructions.USE_TOGETHER);
        }
    }

    public void OnData(byte[] data)
    {
    }

    public void ClickButton()
    {
        EagleMgr.getInstance().ListenVoice();
    }

    public void ClickRecycle()
    {
        EagleMgr.getInstance().ListenCycle();
    }

    public void ClickSave()
    {
        EagleMgr.getInstance().ResultInstant();
    }

    public void ClickConfirm()
    {
        EagleMgr.getInstance().ResultInstant();
    }

    public void ClickPlay()
    {
        EagleMgr.getInstance().ListenWithPath("/Download/qiyiyou.pcm");
    }

    public void ClickEng()
    {
        EagleMgr.getInstance().UseEnglish();
    }

    public void ClickDefult()
    {
        EagleMgr.getInstance().UseDefault();
    }

    public void ClickQuit()
    {
        EagleMgr.getInstance().QuitListen();
    }

    /// <summary>
    /// Not a Unity message name, so the engine never calls it on its own; OnDestroy leaves the
    /// recognizer running, as the app's VoiceController listens to it too.
    /// </summary>
    void Destroy()
    {
        EagleMgr.getInstance().release();
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so quitting is requested from the first
        // such frame.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        // The labels are assigned every frame from whatever the callbacks last stored.
        disp.text = dispStr;
        stat.text = statStr;
    }
}
