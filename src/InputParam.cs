/// <summary>
/// Static input settings shared by all scenes. By default the controller is off and gaze is on.
/// </summary>
public class InputParam
{
    public static bool bEnableController;
    public static bool bEnableGaze = true; //configurable, use controller is null
    public static EControllerType eControllerType;
}
