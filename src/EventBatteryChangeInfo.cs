using System;
using UnityEngine;

/// <summary>
/// 电池电量信息
/// </summary>
public class EventBatteryChangeInfo : EventArgs
{
    /// <summary>
    /// 电池电量数量信息
    /// </summary>
    public int level { get; set; }
};
