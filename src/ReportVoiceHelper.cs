/*
 * Records voice-feature events: VoiceReport takes a top-level key, a sub-key and optional string
 * arguments, turns them into a key and value dictionary, and passes it to the inherited Report
 * under the shared use-data command. A call with the call-origin key only stores its sub-key in
 * static state and sends nothing. Later events then attach that stored origin, so if no origin
 * call came first, 0 is sent. The nested enums give the sub-key values for each top-level key.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 语音唤起窗口类
/// 子项目个数：4
/// 区分的子项目：1：统计语音唤起入口
///               2：电视助手唤起
///               3：电视助手关闭
///               4：语音调节
/// </summary>
public class ReportVoiceHelper : DataReport
{
    static int m_cmdUseData = ReportParam.cmdUseData;

    //保存可能性比较大的调用来源的子标记
    private static ENCallOriginSubKey callOriginReserved;

    //枚举调用来源的子标记
    public enum ENCallOriginSubKey
    {
        voiceHelperButton = 1,      //首页电视助手
        mainSceneSearchTab = 2,     //首页音搜索按钮
        webSceneSearch = 3,         //浏览器语音搜索
    };
    //枚举电视助手唤醒的子标记
    public enum ENVoiceHelperBeCalledSubkey
    {
        voiceHelperCalled = 1,
    };
    //枚举电视助手关闭的子标记
    public enum ENVoiceHelperBeClosedSubKey
    {
        voiceHelperClosed = 1,
    };
    //枚举语音调节调节的子标记
    public enum ENVoiceAdjusterSubKey
    {
        voiceAdjuster = 1,
    };
    //枚举亮度调节的子标记
    public enum ENBrightnessAdjusterSubKey
    {
        brightnessAdjuster = 1,
    };
    //枚举视角调节的子标记
    public enum ENViewAdjusterSubKey
    {
        viewAdjuster = 1,
    };
    //枚举搜索词条
    public enum ENSearchWordsBeingInputSubKey
    {
        /// <summary>
        /// -1 means no sub-key applies: for the search-word key VoiceReport ignores voiceSubKey and
        /// sends the text in args[0] instead.
        /// </summary>
        searchWordsString = -1, /*搜索关键词的result就是最终的搜索词条，故此处设置为无意义子标记*/
    };
    //枚举语音错误提示子标记
    public enum ENErrorPromptSubKey
    {
        errorNoInternet = 1,//无网络
        errorCannotDo = 2,  //操作不了
    };
    //枚举语音引导的入口子标记
    public enum ENGuideAppearanceSubKey
    {
        guideAppearance = 1,
    };
    //枚举主场景文本框内搜索最终结果子标记
    public enum ENSearchKeyFinalSubKey
    {
        /// <summary>
        /// Key 3201 has no case of its own in VoiceReport, so passing it as voiceKey sends nothing;
        /// its number serves as the dictionary key for the search text in the text-link event.
        /// </summary>
        searchKeyFinal = -1, /*搜索关键词的result就是最终的搜索词条，故此处设置为无意义子标记*/
    };
    //枚举主场景文本框内跳转百度的子标记
    public enum ENMainSceneTextLinkForBidu
    {
        searchHasResult = 1,    //搜索有结果
        searchNoResult = 2,     //搜索无结果
    };
    //枚举主场景按钮内跳转百度的子标记
    public enum ENMainSceneButtonLinkForBidu
    {
        buttonLinkForBidu = 1,
    };
    //枚举主场景无结果的出现子标记
    public enum EnMainSceneNoResultAppearance
    {
        noResultAppearance = 1,
    };

    //大标记
    public enum ENVoiceKey
    {  
        /// <summary>
        /// Keys are sent as decimal strings through ToString; for example, voiceAdjuster becomes
        /// the key "3004".
        /// </summary>
        callOrgin = 3001,  //语音唤醒来源，共有三种，由callOriginReserved保存
        voiceHelperBeCalled = 3002,  /*电视助手唤醒*/
        voiceHelperBeClosed = 3003,  /*电视助手关闭*/
        voiceAdjuster = 3004,          /*语音调节*/
        brightnessAdjuster = 3005, /*亮度调节*/
        viewAdjuster = 3006,            /*视角调节*/
        searchWordsBeingInput = 3007, /*搜索词的文本显示*/
        errorPrompt = 3021,            /*错误提示*/
        guideAppearance = 3022,        /*语音引导入口*/
        searchKeyFinal = 3201,        /*主场景文本框内搜索结果*/
        mainSceneTextLinkForBidu = 3202,  /*主场景文本框内跳转百度*/
        mainSceneButtonLinkForBidu = 3203,  /*主场景按钮跳转百度*/
        mainSceneNoResultApperance = 3204,  /*主场景内无结果的出现*/
    }
    /*大标记：5：语音相关指标统计
     * 细分项目：
     * 3001：语音唤起窗口：共四个子标记
     *  1：统计语音唤起入口
     *  2：电视助手唤起
     *  3：电视助手关闭
     *  4：语音调节（亮度调节、语音调节、视角调节）
     * 3021：语音错误提示统计：子标记：2
     * 3022：语音引导统计：18种语音，合并为一个子标记
     *
     * 大项目：3200-3299 统计语音搜索的具体情况
     * 3201：语音搜索输入词统计：搜索最终关键词
     * 3202：主场景文本框内跳转百度：有两个子标记
     * 3203：主场景按钮内跳转百度：1个
     * 3204：主场景无结果的出现：1个
     */
    //语音统计：调用窗口的统计
    public static void VoiceReport(ENVoiceKey voiceKey, int voiceSubKey, params string[] args)
    {
        //判断调用窗口的类型
        if (voiceKey == ENVoiceKey.callOrgin)
        {
            // The cast accepts any int, so whatever sub-key arrives is stored and later sent
            // unchanged as the origin.
            callOriginReserved = (ENCallOriginSubKey)voiceSubKey;
        }

        switch (voiceKey)
        {
            case ENVoiceKey.voiceHelperBeCalled:  //语音唤醒、关闭电视助手的统计
            case ENVoiceKey.voiceHelperBeClosed:
            case ENVoiceKey.voiceAdjuster:
            case ENVoiceKey.brightnessAdjuster:
            case ENVoiceKey.viewAdjuster:
            case ENVoiceKey.errorPrompt:        //语音错误提示
            case ENVoiceKey.guideAppearance:    //语音引导
                // These keys share one shape: the event key with its sub-key, plus 3001 with the
                // stored origin. An error with no network after a web-search origin sends 3021="1"
                // and 3001="3".
                Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
                {
                    {((int)voiceKey).ToString(), voiceSubKey.ToString() },
                    {((int)ENVoiceKey.callOrgin).ToString(), ((int)callOriginReserved).ToString() },
                };
                Report(m_cmdUseData, cmdAndParam);
                break;
            case ENVoiceKey.searchWordsBeingInput: //搜索的文本显示
                // At least one argument is required; with none, the method returns without
                // reporting.
                if (args.Length <= 0)
                {
                    return;
                }
                if (args[0].GetType() != typeof(String))
                {
                    return;
                }
                Dictionary<string, object> cmdAndParamWordInput = new Dictionary<string, object>
                {
                    {((int)voiceKey).ToString(), args[0] },
                    {((int)ENVoiceKey.callOrgin).ToString(), ((int)callOriginReserved).ToString() },
                };
                Report(m_cmdUseData, cmdAndParamWordInput);
                break;
            case ENVoiceKey.mainSceneTextLinkForBidu: //文本点击跳转百度的统计
                if (args.Length <= 0)
                {
                    return;
                }
                if (args[0].GetType() != typeof(String))
                {
                    return;
                }
                // Pairs the sub-key (1 with results, 2 without) with the final search text under
                // key 3201; no origin is attached here.
                Dictionary<string, object> cmdAndParamTextLink = new Dictionary<string, object>
                {
                    {((int)voiceKey).ToString(), voiceSubKey.ToString() },
                    {((int)ENVoiceKey.searchKeyFinal).ToString(), args[0] },
                };
                Report(m_cmdUseData, cmdAndParamTextLink);
                break;
            case ENVoiceKey.mainSceneButtonLinkForBidu:  //按钮点击跳转百度的统计
                // The two remaining events use the single key and value overload and carry neither
                // the origin nor any search text.
                Report(m_cmdUseData, ((int)voiceKey).ToString(), voiceSubKey.ToString());
                break;
            case ENVoiceKey.mainSceneNoResultApperance: //主场景无结果的统计
                Report(m_cmdUseData, ((int)voiceKey).ToString(), voiceSubKey.ToString());
                break;
        }
    }
}
