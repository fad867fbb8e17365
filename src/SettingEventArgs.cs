/*
 * Plain EventArgs property bags holding screen dimensions and a set of viewer measurements, with
 * no checks and no defaults beyond zero.
 */
using UnityEngine;
using System;



/// <summary>
/// 屏幕参数
/// </summary>
public class ScreenInfo : EventArgs
{
    /// <summary>
    /// 屏幕宽度
    /// </summary>
    public double width { get; set; }
    /// <summary>
    /// 屏幕高度（单眼）
    /// </summary>
    public double height { get; set; }
    /// <summary>
    /// Padding
    /// </summary>
    public double border { get; set; }
};

public class GlassInfo : EventArgs
{
    public double outer{ get; set; }
    public double upper{ get; set; }
    public double inner{ get; set; }
    public double lower{ get; set; }
    public double separation{ get; set; }
    public double offset { get; set; }
    public double screenDistance { get; set; }
    /// <summary>
    /// alignment is the only integer member; all other values are doubles.
    /// </summary>
    public int alignment { get; set; }
    public double k1 { get; set; }
    public double k2 { get; set; }
};
