using UnityEngine;
using System;

/// <summary>
/// pics holds several image addresses but previews holds one string. pics is null until assigned,
/// so check it before indexing.
/// </summary>
public class PicInfo : EventArgs
{
    /// <summary>
    /// 小图
    /// </summary>
    public string coverUrl { get; set; }
    /// <summary>
    /// 简介
    /// </summary>
    public string desc { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 画集ID
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 大图
    /// </summary>
    public string[] pics { get; set; }
    /// <summary>
    /// 缩略图
    /// </summary>
    public string previews { get; set; }
};

/// <summary>
/// One album category. sets is null until filled, so check it before iterating.
/// </summary>
public class PicClassifyInfo : EventArgs
{
    public string iconUrl { get; set; }
    public string name { get; set; }
    public PicInfo[] sets { get; set; }
};

/// <summary>
/// 翻页
/// </summary>
public class PageDownUpArgs : EventArgs
{
    /// <summary>
    /// 是否向上翻页
    /// </summary>
    public bool pageUp { get; set; }
};
