/// <summary>
/// The TeleportDrag of a slider that also says when the gaze comes onto it and leaves it.
/// </summary>
public class SliderTeleportDrag : TeleportDrag
{
    public delegate void EventHandleSlider();
    public event EventHandleSlider EventSliderEnter;
    public event EventHandleSlider EventSliderLeave;

    public override bool OnGazeEnter()
    {
        if (EventSliderEnter != null)
        {
            EventSliderEnter();
        }
        return base.OnGazeEnter();
    }

    public override void OnGazeExit()
    {
        base.OnGazeExit();
        if (EventSliderLeave != null)
        {
            EventSliderLeave();
        }
    }
}
