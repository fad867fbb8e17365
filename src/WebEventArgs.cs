using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 事件数据变化
/// </summary>
public class ChangeEventArgs : EventArgs
{
    /// <summary>
    /// 数据
    /// </summary>
    public string data { get; set; }
};

/// <summary>
/// 视频列表命令
/// </summary>
public class VideoListArgs : EventArgs
{
    /// <summary>
    /// type
    /// </summary>
    public EContentListType type { get; set; }
    /// <summary>
    /// 标签
    /// </summary>
    public string tag { get; set; }
    /// <summary>
    /// 范围
    /// </summary>
    public Vector2 range { get; set; }
    /// <summary>
    /// 视频详情数组
    /// </summary>
    public List<VideoInfo> data { get; set; }
};

/// <summary>
/// 3DWEB列表命令
/// </summary>
public class WebListArgs : EventArgs
{
    /// <summary>
    /// type
    /// </summary>
    public EContentListType type { get; set; }
    /// <summary>
    /// 范围
    /// </summary>
    public Vector2 range { get; set; }
    /// <summary>
    /// 3D 网站数组
    /// </summary>
    public List<WebInfo> data { get; set; }
};

/// <summary>
/// 视频最大数量命令
/// </summary>
public class DataMaxCountArgs : EventArgs
{
    /// <summary>
    /// type
    /// </summary>
    public EContentListType type { get; set; }
    /// <summary>
    /// 标签
    /// </summary>
    public string tag { get; set; }
    /// <summary>
    /// 数量
    /// </summary>
    public int count { get; set; }
};

/// <summary>
/// WEB插件消息
/// </summary>
public class WebModuleArgs : EventArgs
{
    /// <summary>
    /// task id
    /// </summary>
    public string taskId { get; set; }
    /// <summary>
    /// data
    /// </summary>
    public string data { get; set; }
};

/// <summary>
/// 搜索
/// </summary>
public class RequestMainSceneSearchArgs : EventArgs
{
    /// <summary>
    /// 搜索命令
    /// </summary>
    public string query { get; set; }
}
