using System;
using UnityEngine;

/// <summary>
/// 手柄当前最新消息
/// </summary>
public class EventUpdateCtrlInfo : EventArgs
{
    /// <summary>
    /// 结果
    /// </summary>
    public int result { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// apk下载地址
    /// </summary>
    public string apkUrl { get; set; }
    /// <summary>
    /// 版本号
    /// </summary>
    public string version { get; set; }
    /// <summary>
    /// message
    /// </summary>
    public string msg { get; set; }
    /// <summary>
    /// 文件大小
    /// </summary>
    public int fileSize{ get; set; }
    /// <summary>
    /// 已下载文件大小
    /// </summary>
    public int downloadedSize{ get; set; }

};

/// <summary>
/// 获取权限的结果
/// </summary>
public class EventUpdatePermission : EventArgs
{
    /// <summary>
    /// 权限id
    /// </summary>
    public int permissionId { get; set; }
    /// <summary>
    /// 是否有权限
    /// </summary>
    public bool hasPermission { get; set; }
};
