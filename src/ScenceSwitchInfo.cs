using System;
using UnityEngine;

/// <summary>
/// Describes one switch from unloadedScene to loadedScene. bStartSwitch is false until set.
/// </summary>
public class ScenceSwitchInfo : EventArgs
{
    /// <summary>
    /// 场景切换动画类型
    /// </summary>
    public SceneSwitcher.SceneAnimationType animationType { get; set; }
    /// <summary>
    /// 要卸载的场景
    /// </summary>
    public SceneSwitcher.SceneEnum unloadedScene { get; set; }
    /// <summary>
    /// 要加载的场景
    /// </summary>
    public SceneSwitcher.SceneEnum loadedScene { get; set; }

    /// <summary>
    /// 是否开始切换
    /// </summary>
    public bool bStartSwitch { get; set; }
};
