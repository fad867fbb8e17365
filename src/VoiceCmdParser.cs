/*
 * Turns numeric voice codes into a VoiceInfo by table lookup. The constructor fills index-ordered
 * lists once. GetVoiceCmdInfo picks a command type by mainCmd and hands the sub-codes to the
 * Extract method for that type, which sets command and, when the indexes fit, subject and action.
 * For most types, part says which sub-code is the subject index and which is the action index;
 * Pure instead uses part to choose a category, and Fuzzy reads one action code. The lists are
 * never changed after construction, so each code's meaning is its position in a list.
 */
using System.Collections.Generic;

public class VoiceCmdParser: CmdParserInterface
{
    /// <summary>
    /// Indexed by mainCmd: 0 is Null, then Video, Web, Volumn, Bright, Screen, Mainscene, View,
    /// Pure and fuzzy sit at 1 to 9, so inserting an entry shifts every later code.
    /// </summary>
    private List<VoiceInfo.ECmdType> codeCommand = new List<VoiceInfo.ECmdType>(); 

    /// <summary>
    /// Action lists per command type; index 0 of each is Null, so a sub-code of 0 maps to no
    /// action.
    /// </summary>
    private List<VoiceInfo.EAction> codeVideoAction = new List<VoiceInfo.EAction>(); 
    private List<VoiceInfo.EAction> codeWebAction = new List<VoiceInfo.EAction>(); 
    /// <summary>
    /// This list and the next are read only by ExtractPureData; Volumn and Bright commands take
    /// their action from codeCommonAction.
    /// </summary>
    private List<VoiceInfo.EAction> codeVolumnAction = new List<VoiceInfo.EAction>(); 
    private List<VoiceInfo.EAction> codeBrightAction = new List<VoiceInfo.EAction>(); 
    private List<VoiceInfo.EAction> codeScreenAction = new List<VoiceInfo.EAction>(); 
    private List<VoiceInfo.EAction> codeMainsceneAction = new List<VoiceInfo.EAction>(); 
    private List<VoiceInfo.EAction> codeViewAction = new List<VoiceInfo.EAction>(); 
    /// <summary>
    /// Shared by the Volumn, Bright and Fuzzy commands; odd codes give Increase and nonzero even
    /// codes give Decrease, up to code 6.
    /// </summary>
    private List<VoiceInfo.EAction> codeCommonAction = new List<VoiceInfo.EAction>(); 

    /// <summary>
    /// Subject lists; several hold the same subject at more than one index, so distinct codes can
    /// name one subject, as Video codes 3 and 4 both give VideoBeauty.
    /// </summary>
    private List<VoiceInfo.ESubject> codeVideoSubject = new List<VoiceInfo.ESubject>(); 
    private List<VoiceInfo.ESubject> codeWebSubject = new List<VoiceInfo.ESubject>(); 
    private List<VoiceInfo.ESubject> codeVolumnSubject = new List<VoiceInfo.ESubject>(); 
    private List<VoiceInfo.ESubject> codeBrightSubject = new List<VoiceInfo.ESubject>(); 
    private List<VoiceInfo.ESubject> codeScreenSubject = new List<VoiceInfo.ESubject>(); 
    private List<VoiceInfo.ESubject> codeMainsceneSubject = new List<VoiceInfo.ESubject>(); 
    private List<VoiceInfo.ESubject> codeViewSubject = new List<VoiceInfo.ESubject>(); 
    private List<VoiceInfo.ESubject> codePureSubject = new List<VoiceInfo.ESubject>(); 

    /// <summary>
    /// The tables must be filled before any lookup, since an empty codeCommand would make
    /// GetVoiceCmdInfo return a blank VoiceInfo for every code.
    /// </summary>
    public VoiceCmdParser()
    {
        CreateCodeParser();
    }

    /// <summary>
    /// part, firstSubCmd and secondSubCmd pass through unchanged to the chosen Extract method,
    /// which reads them by the rules of its type.
    /// </summary>
    public VoiceInfo GetVoiceCmdInfo(int mainCmd, int part, int firstSubCmd, int secondSubCmd)
    {
        VoiceInfo info = new VoiceInfo();

        // A mainCmd of 10 or more returns the new VoiceInfo without setting voice; codes inside
        // the table always end with voice set to ListenCmd.
        if(codeCommand.Count <= mainCmd)
            return info;

        // Index 0 holds Null, which no branch below tests, so mainCmd 0 yields a VoiceInfo whose
        // only change is voice set to ListenCmd.
        if(codeCommand[mainCmd] == VoiceInfo.ECmdType.Video)
        {
            ExtractVideoData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.Web)
        {
            ExtractWebData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.Volumn)
        {
            ExtractVolumnData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.Bright)
        {
            ExtractBrightData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.Screen)
        {
            ExtractScreenData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.Mainscene)
        {
            ExtractMainSceneData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.View)
        {
            ExtractViewData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.Pure)
        {
            ExtractPureData(part, firstSubCmd, secondSubCmd, ref info);
        }
        else if(codeCommand[mainCmd] == VoiceInfo.ECmdType.fuzzy)
        {
            ExtractFuzzyData(part, firstSubCmd, secondSubCmd, ref info);
        }

        // Set even when the Extract method returned early, so a result can be ListenCmd with a
        // command but no subject or action.
        info.voice = VoiceInfo.EVoiceType.ListenCmd;

        return info;
    }

    /// <summary>
    /// Part 1 reads firstSubCmd as the subject index and secondSubCmd as the action index, and part
    /// 2 the reverse. For example, part 1 with 2 and 3, or part 2 with 3 and 2, both give VideoFilm
    /// and Next.
    /// </summary>
    void ExtractVideoData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        // command is set before the checks, so it survives an out-of-range index or a part other
        // than 1 or 2.
        args.command = VoiceInfo.ECmdType.Video;

        if(part == 1)
        {
            // Both indexes must fit, or neither subject nor action is set. With 13 subjects and 9
            // actions, subject codes 0 to 12 and action codes 0 to 8 pass.
            if (codeVideoSubject.Count <= firstSubCmd || codeVideoAction.Count <= secondSubCmd)
                return;
            args.subject = codeVideoSubject[firstSubCmd];
            args.action = codeVideoAction[secondSubCmd];
        }
        else if(part == 2)
        {
            if (codeVideoSubject.Count <= secondSubCmd || codeVideoAction.Count <= firstSubCmd)
                return;
            args.subject = codeVideoSubject[secondSubCmd];
            args.action = codeVideoAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Same part rule as video. All three nonzero subject codes give Web, and action codes 1 to 5
    /// give Refresh, Decrease, Increase, Forward and Backward.
    /// </summary>
    void ExtractWebData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.Web;

        if(part == 1)
        {
            if (codeWebSubject.Count <= firstSubCmd || codeWebAction.Count <= secondSubCmd)
                return;

            args.subject = codeWebSubject[firstSubCmd];
            args.action = codeWebAction[secondSubCmd];
        }
        else if(part == 2)
        {
            if (codeWebSubject.Count <= secondSubCmd || codeWebAction.Count <= firstSubCmd)
                return;

            args.subject = codeWebSubject[secondSubCmd];
            args.action = codeWebAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Subject codes 1 and 2 both give Volumn, and the action comes from codeCommonAction, so part
    /// 1 with 2 and 3 gives Volumn with Increase.
    /// </summary>
    void ExtractVolumnData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.Volumn;

        if(part == 1)
        {
            if (codeVolumnSubject.Count <= firstSubCmd || codeCommonAction.Count <= secondSubCmd)
                return;
            args.subject = codeVolumnSubject[firstSubCmd];
            args.action = codeCommonAction[secondSubCmd];
        }
        else if(part == 2)
        {
            if (codeVolumnSubject.Count <= secondSubCmd || codeCommonAction.Count <= firstSubCmd)
                return;
            args.subject = codeVolumnSubject[secondSubCmd];
            args.action = codeCommonAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Only subject code 1 is in range, giving Bright; any subject code of 2 or more leaves subject
    /// and action unset.
    /// </summary>
    void ExtractBrightData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.Bright;

        if(part == 1)
        {
            if (codeBrightSubject.Count <= firstSubCmd || codeCommonAction.Count <= secondSubCmd)
                return;

            args.subject = codeBrightSubject[firstSubCmd];
            args.action = codeCommonAction[secondSubCmd];
        }
        else if(part == 2)
        {
            if (codeBrightSubject.Count <= secondSubCmd || codeCommonAction.Count <= firstSubCmd)
                return;
            args.subject = codeBrightSubject[secondSubCmd];
            args.action = codeCommonAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Uses the screen tables on both sides; action codes 1 and 2 give Increase and Decrease, and 3
    /// or more is out of range.
    /// </summary>
    void ExtractScreenData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.Screen;

        if(part == 1)
        {
            if (codeScreenSubject.Count <= firstSubCmd || codeScreenAction.Count <= secondSubCmd)
                return;
            args.subject = codeScreenSubject[firstSubCmd];
            args.action = codeScreenAction[secondSubCmd];
        }
        else if(part == 2)
        {
            if (codeScreenSubject.Count <= secondSubCmd || codeScreenAction.Count <= firstSubCmd)
                return;

            args.subject = codeScreenSubject[secondSubCmd];
            args.action = codeScreenAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Action code 1 gives Return, 2 gives Decrease and 3 gives Increase, which
    /// VoiceCmdRequestSender maps to its return and page requests.
    /// </summary>
    void ExtractMainSceneData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.Mainscene;

        if(part == 1)
        {
            if (codeMainsceneSubject.Count <= firstSubCmd || codeMainsceneAction.Count <= secondSubCmd)
                return;
            args.subject = codeMainsceneSubject[firstSubCmd];
            args.action = codeMainsceneAction[secondSubCmd];
        }
        else if(part == 2)
        {
            if (codeMainsceneSubject.Count <= secondSubCmd || codeMainsceneAction.Count <= firstSubCmd)
                return;

            args.subject = codeMainsceneSubject[secondSubCmd];
            args.action = codeMainsceneAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Only action code 1 is valid here, giving Reset, the one View action VoiceCmdRequestSender
    /// acts on.
    /// </summary>
    void ExtractViewData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.View;

        if(part == 1)
        {
            if (codeViewSubject.Count <= firstSubCmd || codeViewAction.Count <= secondSubCmd)
                return;
            args.subject = codeViewSubject[firstSubCmd];
            args.action = codeViewAction[secondSubCmd];
        }
        else if(part == 2)
        {
            if (codeViewSubject.Count <= secondSubCmd || codeViewAction.Count <= firstSubCmd)
                return;

            args.subject = codeViewSubject[secondSubCmd];
            args.action = codeViewAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// part picks the category instead of an order, using the same numbering as codeCommand: 1 is
    /// Video through 7, which is View. The subject is always index 1 of that category's subject
    /// list, firstSubCmd indexes its own action list, secondSubCmd is ignored, and command stays
    /// Pure. For example, part 6 with firstSubCmd 1 gives Mainscene and Return.
    /// </summary>
    void ExtractPureData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.Pure;

        if(part == 1)
        {
            // Every subject list has at least two entries, so only the action index can fail this
            // check; parts outside 1 to 7 leave only command set.
            if (codeVideoSubject.Count <= 1 || codeVideoAction.Count <= firstSubCmd)
                return;
            args.subject = codeVideoSubject[1];
            args.action = codeVideoAction[firstSubCmd];
        }
        else if(part == 2)
        {
            if (codeWebSubject.Count <= 1 || codeWebAction.Count <= firstSubCmd)
                return;

            args.subject = codeWebSubject[1];
            args.action = codeWebAction[firstSubCmd];
        }
        else if(part == 3)
        {
            // Here the volume and brightness parts use their own action lists, not
            // codeCommonAction, so code 3 is out of range for them.
            if (codeVolumnSubject.Count <= 1 || codeVolumnAction.Count <= firstSubCmd)
                return;
            args.subject = codeVolumnSubject[1];
            args.action = codeVolumnAction[firstSubCmd];
        }
        else if(part == 4)
        {
            if (codeBrightSubject.Count <= 1 || codeBrightAction.Count <= firstSubCmd)
                return;

            args.subject = codeBrightSubject[1];
            args.action = codeBrightAction[firstSubCmd];
        }
        else if(part == 5)
        {
            if (codeScreenSubject.Count <= 1 || codeScreenAction.Count <= firstSubCmd)
                return;

            args.subject = codeScreenSubject[1];
            args.action = codeScreenAction[firstSubCmd];
        }
        else if(part == 6)
        {
            if (codeMainsceneSubject.Count <= 1 || codeMainsceneAction.Count <= firstSubCmd)
                return;

            args.subject = codeMainsceneSubject[1];
            args.action = codeMainsceneAction[firstSubCmd];
        }
        else if(part == 7)
        {
            if (codeViewSubject.Count <= 1 || codeViewAction.Count <= firstSubCmd)
                return;

            args.subject = codeViewSubject[1];
            args.action = codeViewAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Only part 1 is handled. The subject is always ESubject.fuzzy and firstSubCmd indexes
    /// codeCommonAction, so 4 gives Decrease and 7 or more leaves subject and action unset.
    /// </summary>
    void ExtractFuzzyData(int part, int firstSubCmd, int secondSubCmd, ref VoiceInfo args)
    {
        args.command = VoiceInfo.ECmdType.fuzzy;

        if(part == 1)
        {
            if (codeCommonAction.Count <= firstSubCmd)
                return;
            args.subject = VoiceInfo.ESubject.fuzzy;
            args.action = codeCommonAction[firstSubCmd];
        }
        else
        {

        }
    }

    /// <summary>
    /// Each list starts with a Null entry so that code 0 means nothing in every table, and the
    /// order of the Add calls fixes each code's meaning. GetVoiceCmdInfo and the Extract methods
    /// rely on these exact positions, including the fixed index 1 in ExtractPureData.
    /// </summary>
    void CreateCodeParser()
    {
        codeCommand.Add(VoiceInfo.ECmdType.Null);
        codeCommand.Add(VoiceInfo.ECmdType.Video);
        codeCommand.Add(VoiceInfo.ECmdType.Web);
        codeCommand.Add(VoiceInfo.ECmdType.Volumn);
        codeCommand.Add(VoiceInfo.ECmdType.Bright);
        codeCommand.Add(VoiceInfo.ECmdType.Screen);
        codeCommand.Add(VoiceInfo.ECmdType.Mainscene);
        codeCommand.Add(VoiceInfo.ECmdType.View);
        codeCommand.Add(VoiceInfo.ECmdType.Pure);
        codeCommand.Add(VoiceInfo.ECmdType.fuzzy);

        // Repeated entries let paired codes name one subject; index 2 and indexes 11 and 12 are
        // all VideoFilm.
        codeVideoSubject.Add(VoiceInfo.ESubject.Null);
        codeVideoSubject.Add(VoiceInfo.ESubject.Video);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoFilm);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoBeauty);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoBeauty);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoRecommand);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoRecommand);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoEntertain);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoEntertain);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoOutdoor);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoOutdoor);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoFilm);
        codeVideoSubject.Add(VoiceInfo.ESubject.VideoFilm);

        codeVideoAction.Add(VoiceInfo.EAction.Null);
        codeVideoAction.Add(VoiceInfo.EAction.Pause);
        codeVideoAction.Add(VoiceInfo.EAction.Play);
        codeVideoAction.Add(VoiceInfo.EAction.Next);
        codeVideoAction.Add(VoiceInfo.EAction.Previous);
        codeVideoAction.Add(VoiceInfo.EAction.Increase);
        codeVideoAction.Add(VoiceInfo.EAction.Decrease);
        codeVideoAction.Add(VoiceInfo.EAction.Forward);
        codeVideoAction.Add(VoiceInfo.EAction.Backward);

        codeWebSubject.Add(VoiceInfo.ESubject.Null);
        codeWebSubject.Add(VoiceInfo.ESubject.Web);
        codeWebSubject.Add(VoiceInfo.ESubject.Web);
        codeWebSubject.Add(VoiceInfo.ESubject.Web);

        codeWebAction.Add(VoiceInfo.EAction.Null);
        codeWebAction.Add(VoiceInfo.EAction.Refresh);
        codeWebAction.Add(VoiceInfo.EAction.Decrease);
        codeWebAction.Add(VoiceInfo.EAction.Increase);
        codeWebAction.Add(VoiceInfo.EAction.Forward);
        codeWebAction.Add(VoiceInfo.EAction.Backward);

        codeVolumnSubject.Add(VoiceInfo.ESubject.Null);
        codeVolumnSubject.Add(VoiceInfo.ESubject.Volumn);
        codeVolumnSubject.Add(VoiceInfo.ESubject.Volumn);

        codeVolumnAction.Add(VoiceInfo.EAction.Null);
        codeVolumnAction.Add(VoiceInfo.EAction.Increase);
        codeVolumnAction.Add(VoiceInfo.EAction.Decrease);

        codeBrightSubject.Add(VoiceInfo.ESubject.Null);
        codeBrightSubject.Add(VoiceInfo.ESubject.Bright);

        codeBrightAction.Add(VoiceInfo.EAction.Null);
        codeBrightAction.Add(VoiceInfo.EAction.Increase);
        codeBrightAction.Add(VoiceInfo.EAction.Decrease);

        codeScreenSubject.Add(VoiceInfo.ESubject.Null);
        codeScreenSubject.Add(VoiceInfo.ESubject.Screen);
        codeScreenSubject.Add(VoiceInfo.ESubject.Screen);

        codeScreenAction.Add(VoiceInfo.EAction.Null);
        codeScreenAction.Add(VoiceInfo.EAction.Increase);
        codeScreenAction.Add(VoiceInfo.EAction.Decrease);

        codeMainsceneSubject.Add(VoiceInfo.ESubject.Null);
        codeMainsceneSubject.Add(VoiceInfo.ESubject.Mainscene);
        codeMainsceneSubject.Add(VoiceInfo.ESubject.Mainscene);

        codeMainsceneAction.Add(VoiceInfo.EAction.Null);
        codeMainsceneAction.Add(VoiceInfo.EAction.Return);
        codeMainsceneAction.Add(VoiceInfo.EAction.Decrease);
        codeMainsceneAction.Add(VoiceInfo.EAction.Increase);

        codeViewSubject.Add(VoiceInfo.ESubject.Null);
        codeViewSubject.Add(VoiceInfo.ESubject.View);
        codeViewSubject.Add(VoiceInfo.ESubject.View);

        codeViewAction.Add(VoiceInfo.EAction.Null);
        codeViewAction.Add(VoiceInfo.EAction.Reset);

        codeCommonAction.Add(VoiceInfo.EAction.Null);
        codeCommonAction.Add(VoiceInfo.EAction.Increase);
        codeCommonAction.Add(VoiceInfo.EAction.Decrease);
        codeCommonAction.Add(VoiceInfo.EAction.Increase);
        codeCommonAction.Add(VoiceInfo.EAction.Decrease);
        codeCommonAction.Add(VoiceInfo.EAction.Increase);
        codeCommonAction.Add(VoiceInfo.EAction.Decrease);
    }
}
