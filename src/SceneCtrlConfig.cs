using UnityEngine;

/// <summary>
/// Sits under the web scene's control bar and shows the bar's buttons that fit the page mode.
/// Return home, brightness and voice fit every mode. Reset fits the flat page and the big video
/// plane, where WebExecutor shows the reset area too. Page zoom scales the flat page only; the big
/// video plane has its own zoom button in the video controls. Buttons left unset are skipped.
/// When the bar is an AutoSizeUIBar, it lays its shown buttons out again without gaps.
/// </summary>
public class SceneCtrlConfig : MonoBehaviour
{
    public GameObject mReturnHomeBtn;
    public GameObject mResetBtn;
    public GameObject mBrightnessBtn;
    public GameObject mVoiceBtn;
    public GameObject mPageZoomBtn;

    public void SwitchBarStatusByWebPageType(EWEBTYPE webType)
    {
        bool flatOrMax = (webType == EWEBTYPE.EWebPage || webType == EWEBTYPE.EWebPageMax);

        ShowButton(mReturnHomeBtn, true);
        ShowButton(mBrightnessBtn, true);
        ShowButton(mVoiceBtn, true);
        ShowButton(mResetBtn, flatOrMax);
        ShowButton(mPageZoomBtn, webType == EWEBTYPE.EWebPage);

        AutoSizeUIBar bar = GetComponentInParent<AutoSizeUIBar>();
        if (bar)
        {
            bar.LayoutGameObject();
        }
    }

    private void ShowButton(GameObject button, bool show)
    {
        if (button)
        {
            button.SetActive(show);
        }
    }
}
