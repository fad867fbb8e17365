using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 请求改变主场景类型
/// </summary>
public class RequestMainSceneSwitchTypeInfo : EventArgs
{
    /// <summary>
    /// 要切换到的类型
    /// </summary>
    public EContentListType toSwitchType { get; set; }
};

/// <summary>
/// 主场景翻页
/// </summary>
public class RequestMainScenePageFlipInfo : EventArgs
{
    /// <summary>
    /// 主场景翻页类型类型
    /// </summary>
    public EMAINSCENEPAGEFLIP pageFlipType
    {
        get;
        set;
    }
};

/// <summary>
/// 请求切换类别
/// </summary>
public class RequestMainSceneSwitchCategoryInfo : EventArgs
{
    /// <summary>
    /// 索引
    /// </summary>
    public int index { get; set; }
};
/// <summary>
/// 请求播放的语音
/// </summary>
public class RequestAudioInfo : EventArgs
{
    /// <summary>
    /// 语音
    /// </summary>
    public string audioClip { get; set; }
};
/// <summary>
/// 页面的配置信息
/// </summary>
public class PageConfigInfo : EventArgs
{
    /// <summary>
    /// 页面的名字
    /// </summary>
    public string pageName { get; set; }
    /// <summary>
    /// 页面的下标框中选项
    /// </summary>
    public List<string> categoryNames { get; set; }
};

/// <summary>
/// 页面列表配置信息
/// </summary>
public class PageListConfigInfo : EventArgs
{
    /// <summary>
    /// Either page may be null until set, and categoryNames inside a page may also be null.
    /// </summary>
    public PageConfigInfo pageVR { get; set; }
    public PageConfigInfo page3D { get; set; }
};
