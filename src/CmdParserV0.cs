/// <summary>
/// Turns a numeric main command into a VoiceInfo. Codes 1, 2 and 3 become Volumn, Bright and View,
/// with voice set to ListenCmd. Any other code returns a fresh VoiceInfo untouched. The part and
/// both sub-command arguments are ignored.
/// </summary>
public class CmdParserV0 : CmdParserInterface
{
    public enum ENCmdType
    {
        volumn = 1,
        bright,
        view,
        undefineType
    }

    public CmdParserV0()
    {

    }

    public VoiceInfo GetVoiceCmdInfo(int mainCmd, int part, int firstSubCmd, int secondSubCmd)
    {
        VoiceInfo info = new VoiceInfo();

        if(mainCmd < (int)ENCmdType.volumn || mainCmd >= (int)ENCmdType.undefineType)
            return info;

        switch(mainCmd)
        {
            case (int)ENCmdType.volumn:
                info.command = VoiceInfo.ECmdType.Volumn;
                break;
            case (int)ENCmdType.bright:
                info.command = VoiceInfo.ECmdType.Bright;
                break;
            case (int)ENCmdType.view:
                info.command = VoiceInfo.ECmdType.View;
                break;
        }

        info.voice = VoiceInfo.EVoiceType.ListenCmd;

        return info;
    }
}
