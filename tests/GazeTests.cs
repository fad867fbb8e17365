/*
 * Drives the running app by gaze and checks what its controls do. Each test starts at the home
 * scene, turns the main camera toward a named object with "look" lines, and lets game time pass
 * with App.Wait or App.RunFrames. It then reads the result from Animator bools and triggers,
 * sprite names, slider and scrollbar values, and the gaze input module. The helpers are shared:
 * LookAtNothing clears hover between steps, ReticleClicks counts clicks against a value taken
 * before, and LaunchVideo moves to the video scene for the reticle and popup tests.
 */
using System.Linq;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Gaze input: hover, click by trigger and by resting the gaze, a slider dragged by gaze, the
/// reticle, a popup menu and a scroll button.
/// </summary>
public class GazeTests
{
    // The head turned straight up, where nothing is.
    static void LookAtNothing()
    {
        // Pointing forward along world up leaves the gaze ray on nothing, so any hover left from
        // an earlier step ends.
        Camera.main.transform.rotation = Quaternion.LookRotation(Vector3.up);
        App.RunFrames(2);
    }

    static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    static int ReticleClicks()
    {
        // Counts every "Click" trigger the reticle's Animator has taken so far, so callers compare
        // against a count read before they act.
        return Get<Animator>("Main Camera/Reticle").triggers.Count(t => t == "Click");
    }

    static void LaunchVideo()
    {
        // The launch lists two qualities, LOW and HIGH, so the quality popup has an entry Ft_LOW
        // to look at.
        App.Line("MsgCenter ShowVRSceneVideo {\"scene\":\"VideoScene\",\"name\":\"Demo\",\"type\":\"NORMAL_2D\",\"ftType\":\"LOW\",\"Fts\":[{\"type\":\"LOW\",\"playUrl\":\"http://127.0.0.1/low.mp4\"},{\"type\":\"HIGH\",\"playUrl\":\"http://127.0.0.1/high.mp4\"}]}");
        Assert.Equal("IMax3DScene", TestApp.Scene);
    }

    [Fact]
    public void LookingAtAButtonShowsItsHoverAndLookingAwayTakesItBack()
    {
        TestApp.Home();
        Animator anim = Get<Animator>("GazeCanvas/GazeBtn");
        Image btn2 = Get<Image>("GazeCanvas/GazeBtn2");
        Image hoverBk = Get<Image>("GazeCanvas/GazeBtn2/HoverBK");
        LookAtNothing();

        App.Line("look GazeCanvas/GazeBtn");
        // GazeBtn shows hover through its Animator bool, while GazeBtn2 swaps its sprite and
        // enables a HoverBK image, so each kind is checked its own way.
        Assert.True(anim.GetBool("Hover"));
        App.Line("look GazeCanvas/GazeBtn2");
        Assert.False(anim.GetBool("Hover"));
        Assert.Equal("hover", btn2.sprite.name);
        Assert.True(hoverBk.enabled);

        LookAtNothing();
        Assert.Equal("normal", btn2.sprite.name);
        Assert.False(hoverBk.enabled);
        Assert.False(anim.GetBool("Hover"));
        // With the gaze on nothing, the input module reports no current object and a count of
        // zero.
        Assert.Null(PseudoGazeInputModule.GetCurrentGazeGameObject());
        Assert.Equal(0, PseudoGazeInputModule.GetCurrentGazeCount());

        // A round button hovers with the gaze at its centre and gives its hover back on leaving.
        Image round = Get<Image>("GazeCanvas/RoundBtn");
        Image roundBk = Get<Image>("GazeCanvas/RoundBtn/HoverBK");
        App.Line("look GazeCanvas/RoundBtn");
        Assert.Equal("hover", round.sprite.name);
        Assert.True(roundBk.enabled);
        LookAtNothing();
        Assert.Equal("normal", round.sprite.name);
        Assert.False(roundBk.enabled);
    }

    [Fact]
    public void TriggerAndRestingGazeClickOnceAndADisabledButtonTakesNeither()
    {
        TestApp.Home();
        BtnAnim btn = Get<BtnAnim>("GazeCanvas/GazeBtn");
        LookAtNothing();
        int before = ReticleClicks();

        App.Line("look GazeCanvas/GazeBtn");
        App.Click();
        // The trigger gives exactly one click, and two more seconds of resting on the same button
        // must not add a gaze click.
        Assert.Equal(before + 1, ReticleClicks());
        App.Wait(2f);
        Assert.Equal(before + 1, ReticleClicks());

        LookAtNothing();
        App.Line("look GazeCanvas/GazeBtn");
        // Half of waitSeconds is too short for a resting click; by 2.5 times waitSeconds in all,
        // exactly one has come.
        App.Wait(btn.waitSeconds * 0.5f);
        Assert.Equal(before + 1, ReticleClicks());
        App.Wait(btn.waitSeconds * 2f);
        Assert.Equal(before + 2, ReticleClicks());

        LookAtNothing();
        btn.disabled(true);
        App.Line("look GazeCanvas/GazeBtn");
        // A disabled button is still something looked at: no re-centre hint comes up.
        Assert.Null(GameObject.Find("ResetAreaCanvas"));
        App.Click();
        App.Wait(2f);
        LookAtNothing();
        btn.disabled(false);
        // Neither the trigger nor the two-second rest clicked the disabled button, and it is left
        // without hover once enabled again.
        Assert.Equal(before + 2, ReticleClicks());
        Assert.False(btn.GetComponent<Animator>().GetBool("Hover"));
    }

    [Fact]
    public void RestingTheGazeOnTheBrightnessSliderDragsItToTheGazedPoint()
    {
        TestApp.Home();
        App.Line("look SceneCtrl/Brightness");
        App.Click();
        Slider slider = Get<Slider>("BrightnessPresenter/BrightnessArea/Slider");
        float start = slider.value;
        try
        {
            // A quarter along the slider; the drag waits for the gaze to hold still (in real time),
            // then for the rest of waitSeconds.
            Camera.main.transform.LookAt(slider.transform.TransformPoint(new Vector3(-25f, 0f, 0f)));
            // Eight sleeps of 150 ms each give 1.2 s of real time over only eight frames, so the
            // slider must not move yet.
            for (int i = 0; i < 8; i++)
            {
                Thread.Sleep(150);
                App.RunFrames(1);
            }
            Assert.Equal(start, slider.value);
            App.Wait(slider.GetComponent<TeleportDrag>().waitSeconds + 0.1f);
            // The slider value and the stored brightness are both expected at 25, to one decimal
            // place.
            Assert.Equal(25f, slider.value, 1);
            Assert.Equal(25f, BrightnessPresenter.GetBrightnessValue(), 1);
            Assert.True(PseudoReticle.bEnableGazeClick);
        }
        finally
        {
            // Brightness is set back to 100 so later tests do not start with the value this drag
            // left.
            GameObject.Find("BrightnessPresenter").GetComponent<BrightnessPresenter>().SetBrightnessValue(100f);
            LookAtNothing();
        }
    }

    [Fact]
    public void ReticleGrowsOnWhatCanBeClickedAndHidesOverTheVideo()
    {
        TestApp.Home();
        Transform reticle = GameObject.Find("Main Camera/Reticle").transform;
        LookAtNothing();
        Vector3 normal = reticle.localScale;
        App.Line("look GazeCanvas/GazeBtn");
        // The reticle grows over GazeBtn but keeps its normal scale over ScrollUpBtn.
        Assert.True(reticle.localScale.x > normal.x);
        App.Line("look GazeCanvas/ScrollUpBtn");
        Assert.Equal(normal, reticle.localScale);

        LaunchVideo();
        MeshRenderer look = Get<MeshRenderer>("Main Camera/Reticle");
        App.Line("look VideoManager");
        // Over the video the reticle's renderer is off, and over the play controls it comes back
        // on.
        Assert.False(look.enabled);
        App.Line("look PlayCtrlCanvas");
        Assert.True(look.enabled);
        // A screen off the eye line hides it over its centre too.
        GameObject.Find("Zoom").transform.localPosition = new Vector3(0f, 2f, 10f);
        App.Line("look VideoManager");
        Assert.False(look.enabled);
    }

    [Fact]
    public void PopupMenuStaysOpenWhileLookedAtAndClosesWhenTheGazeLeaves()
    {
        TestApp.Home();
        LaunchVideo();
        App.Line("look PlayCtrlCanvas");
        App.Line("look FtBtn");
        App.Click();
        App.Line("look Ft_LOW");
        // Half a second on the menu entry must keep the popup open; the gaze has left the button
        // that opened it.
        App.Wait(0.5f);
        Assert.NotNull(GameObject.Find("FtMenu/PopupArea"));

        App.Line("look PlayBtn");
        App.Wait(0.3f);
        Assert.Null(GameObject.Find("FtMenu/PopupArea"));
        Assert.Null(GameObject.Find("FtMenu/PopupBK"));
    }

    [Fact]
    public void ScrollButtonStepsItsScrollbarWhileLookedAt()
    {
        TestApp.Home();
        Scrollbar bar = Get<Scrollbar>("GazeCanvas/Scrollbar");
        bar.value = 0f;
        LookAtNothing();

        App.Line("look GazeCanvas/ScrollUpBtn");
        App.Wait(1f);
        float looked = bar.value;
        LookAtNothing();
        App.Wait(0.5f);
        // One second of looking steps the bar from 0 into the 0.03 to 0.04 range, and it holds
        // that value after the gaze leaves.
        Assert.InRange(looked, 0.03f, 0.04f);
        Assert.Equal(looked, bar.value);
    }
}
