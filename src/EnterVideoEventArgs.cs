using System;
using UnityEngine;

/// <summary>
/// 视频清晰度
/// </summary>
public class FtInfo : EventArgs
{
    /// <summary>
    /// id
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 视频id
    /// </summary>
    public int movieId { get; set; }
    /// <summary>
    /// 视频类型
    /// </summary>
    public string type { get; set; }
    /// <summary>
    /// 视频播放url
    /// </summary>
    public string playUrl { get; set; }
    /// <summary>
    /// 视频完整url : 用于流量统计
    /// </summary>
    public string fullUrl { get; set; }
    /// <summary>
    /// 是否是本地影片
    /// </summary>
    public bool isLocalFile { get; set; }
    /// <summary>
    /// 视频大小
    /// </summary>
    public string fileSize { get; set; }
    /// <summary>
    /// 视频md5
    /// </summary>
    public string fileHash { get; set; }
    /// <summary>
    /// 视频长
    /// </summary>
    public int width { get; set; }
    /// <summary>
    /// 视频宽 
    /// </summary>
    public int height { get; set; }
}

/// <summary>
/// 本地影片源
/// </summary>
public class LocalInfo : EventArgs
{
    /// <summary>
    /// 播放url
    /// </summary>
    public string playUrl { get; set; }
}

/// <summary>
/// 播放页视频详情
/// </summary>
public class PlayInfo : EventArgs
{
    /// <summary>
    /// id
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 视频类型
    /// </summary>
    public string type { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public string category { get; set; }
    /// <summary>
    /// 格式类型
    /// </summary>
    public string ftType { get; set; }
    /// <summary>
    /// 大图
    /// </summary>
    public string[] bigThumbnails { get; set; }
    /// <summary>
    /// 播放源
    /// </summary>
    public FtInfo[] Fts { get; set; }
    /// <summary>
    /// 本地播放源
    /// </summary>
    public LocalInfo[] Local { get; set; }
    /// <summary>
    /// 品牌来源
    /// </summary>
    public string brandSource { get; set; }
    /// <summary>
    /// 需要显示的页码
    /// </summary>
    public int pageFrom { get; set; }
    /// <summary>
    /// 排序id
    /// </summary>
    public int sortId { get; set; }
    /// <summary>
    /// 来自视频预览的标记
    /// </summary>
    public int fromVideoPreview { get; set; }
    /// <summary>
    /// IP名称
    /// </summary>
    public string ipName { get; set; }
    /// <summary>
    /// IPid
    /// </summary>
    public string ipId { get; set; }
    /// <summary>
    /// 当前视频来自哪的标记（首页，详情页...）
    /// </summary>
    public int videoFrom { get; set; }
};
