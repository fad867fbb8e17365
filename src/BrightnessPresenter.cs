/*
 * Keeps the brightness level in a static field shared by all instances, starting at 100, and turns
 * it into display colours. It pushes changes to VRPresenter, the reporting hooks and a child
 * sphere. It swaps between the brightness area and the scene controls, and brings the controls
 * back one second after gaze leaves the slider unless it returns first.
 */
using UnityEngine;

public class BrightnessPresenter : CommonPresenter<EBrightAction> {
    public GameObject mBrightArea;
    public GameObject mSceneCtrl;
    public SliderTeleportDrag mSliderTeleportDrag;
    static float mBrightnessValue = 100;
    //  当Slider发生离开的事件，启动计时OR 重Play，内部计时到达值后
    float mLeaveTotalTime;
    /// <summary>
    /// True while the leave timer is running; SliderEnter stops it and SliderLeave restarts it from
    /// zero.
    /// </summary>
    bool mLeaveSlider;

    /// <summary>
    /// Subscribes to the slider's enter and leave events; Handle_Common_UnInit removes the same
    /// pair.
    /// </summary>
    public override void Handle_Common_Start() {
        if (mSliderTeleportDrag != null) {
            mSliderTeleportDrag.EventSliderEnter += SliderEnter;
            mSliderTeleportDrag.EventSliderLeave += SliderLeave;
        }
    }

    public override void Handle_Common_UnInit() {
        if (mSliderTeleportDrag != null) {
            mSliderTeleportDrag.EventSliderEnter -= SliderEnter;
            mSliderTeleportDrag.EventSliderLeave -= SliderLeave;
        }
    }

    public static float GetBrightnessValue() {
        return mBrightnessValue;
    }

    /// <summary>
    /// Maps 0-100 linearly to grey 0.2-1.0; for example, 50 gives 0.2 + 0.8 × 0.5 = 0.6.
    /// </summary>
    public static Color GetBrightnessColor() {
        float min = 0.2f;
        float max = 1.0f;
        float cc = min + (max - min) * mBrightnessValue / 100;
        return new Color(cc, cc, cc, 1);
    }

    /// <summary>
    /// Inverse of the grey: alpha is 0 at 100 and 0.8 at 0, so 50 gives 0.4.
    /// </summary>
    public static Color GetBrightnessColorSphere() {
        float min = 0.0f;
        float max = 0.8f;
        float alpha = min + (max - min) * ((100 - mBrightnessValue) / 100);
        return new Color(0, 0, 0, alpha);
    }

    public void SetBrightnessClick() {
        if (mBrightArea) {
            mBrightArea.SetActive(true);
        }
        if (null != mSceneCtrl) {
            mSceneCtrl.SetActive(false);
        }

        ReportBrightness.ReportClick();
    }

    /// <summary>
    /// Time only accumulates after a leave; once it reaches one second the scene controls are shown
    /// once and the timer stops.
    /// </summary>
    void Update() {
        if (mLeaveSlider) {
            mLeaveTotalTime += Time.deltaTime;
            if(mLeaveTotalTime >= 1) {
                ShowSceneCtrl();
                mLeaveSlider = false;
            }
        }
    }

    public void ShowSceneCtrl() {
        if (mBrightArea) {
            mBrightArea.SetActive(false);
        }
        if (null != mSceneCtrl) {
            mSceneCtrl.SetActive(true);
        }
    }

    public void FinishBrightnessClick() {
        if (mBrightArea) {
            mBrightArea.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the value without clamping and reports it truncated to int, so 57.8 reports 57. The
    /// sphere is only recoloured when a child BrightnessSphere exists and spheres are enabled.
    /// </summary>
    public void SetBrightnessValue(float value) {
        mBrightnessValue = value;
        VRPresenter.Instance.ApplyBrightness(mBrightnessValue);

        ReportBrightness.ReportFinish((int)value);

        BrightnessSphere bs = GetComponentInChildren<BrightnessSphere>();
        if (bs == null) {
            return;
        }
        if(BrightnessParam.bEnableSphere) {
            bs.SetColor(GetBrightnessColorSphere());
        }
    }

    /// <summary>
    /// Steps are 10 and clamped to 0-100; for example, 95 increased gives 100.
    /// </summary>
    public override void Handle_CommonRequest(object sender, Request<EBrightAction> request) {
        if (request.action == EBrightAction.ShowBright) {
            SetBrightnessClick();
        }else if (request.action == EBrightAction.IncreaseBright) {
            float value = Mathf.Min(100, mBrightnessValue + 10);
            SetBrightnessValue(value);
        }else if (request.action == EBrightAction.DecreaseBright) {
            float value = Mathf.Max(0, mBrightnessValue - 10);
            SetBrightnessValue(value);
        }
    }

    public void SliderEnter() {
        mLeaveSlider = false;
        mLeaveTotalTime = 0;
    }

    public void SliderLeave() {
        mLeaveSlider = true;
        mLeaveTotalTime = 0;
    }
}
