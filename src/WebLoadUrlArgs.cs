/*
 * Event payload holding a URL to load and an isSearch flag.
 */
using System;

/// <summary>
/// 网页加载网址的事件的参数
/// </summary>
public class WebLoadUrlArgs : EventArgs {
    public String url { get; set; }
    public bool isSearch { get; set; }
}
