/// <summary>
/// The axis and side along which BtnAlphaEffect measures how far the gaze points from its image:
/// X for items laid out side by side, Y for items stacked; FORWARD is the axis's positive side.
/// </summary>
public enum WebItemAlphaDirec
{
    X_FORWARD,
    X_BACKWARD,
    Y_FORWARD,
    Y_BACKWARD,
}
