/*
 * Mirrors the slider onto the vertical scrollbar. Each OnValueChange call copies slider_.value
 * into verticalSB_.value, and it does nothing when either reference is missing.
 */
using UnityEngine;

/// <summary>
/// 应对于非纯滑块的页面, 滑块 与  同步滑动的面板，关联滑动事件
/// </summary>
public class ScrollSlider : MonoBehaviour {
    public UnityEngine.UI.Slider slider_;  //控制条滑块，抓取它的事件
    public UnityEngine.UI.Scrollbar verticalSB_;    //实际滑动处理的面板

    private void Start () {
		
	}


    private void Update () {
	}

    public void OnValueChange()
    {
        if (slider_ == null) { return; }
        if (verticalSB_ != null)
        {
            verticalSB_.value = slider_.value;
        }
    }

}
