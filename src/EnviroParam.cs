/// <summary>
/// Global static settings: a stack-trace switch, a frame-rate value of 60 and three display
/// switches, all off.
/// </summary>
public class EnviroParam
{
    public static bool bStackTrace = false;
    public static int iFps = 60;
    //operation info
    public static bool bShowRunInfo = false;
    public static bool bShowCtrlInfo = false;
    public static bool bShowVoiceInfo = false;
}
