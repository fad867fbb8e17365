using System;
using UnityEngine;

/// <summary>
/// 传感器健康度信息
/// </summary>
public class EventSensorClose : EventArgs
{
    /// <summary>
    /// 传感器健康度结果
    /// </summary>
    public int sensorClose { get; set; }
};
