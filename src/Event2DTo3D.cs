using UnityEngine;
using System;

/// <summary>
/// 2D切换到3D命令
/// </summary>
/// <remarks>
/// 3D切换到2D不需要参数
/// </remarks>
public class Event2DTo3D : EventArgs
{
    /// <summary>
    /// 命令
    /// </summary>
    public int cmd { get; set; }
    /// <summary>
    /// MSG
    /// </summary>
    /// <remarks>
    /// ad 表示弹窗广告里的创客活动， videoproxy 命令里表示标识应用内网页播放
    /// </remarks>
    public string msg { get; set; }
};
