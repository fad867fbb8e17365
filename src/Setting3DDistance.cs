using System;
using UnityEngine;

/// <summary>
/// 3D参数配置
/// </summary>
public class Setting3DDistance : EventArgs
{
    /// <summary>
    /// 命令
    /// </summary>
    public int cmd { get; set; }
    /// <summary>
    /// val
    /// </summary>
    /// <remarks>三维距离参数
    /// </remarks>
    public string val { get; set; }
};
