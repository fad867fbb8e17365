/*
 * Gives static wrappers that call the native side through AndroidProc, each naming its target
 * method by string along with typed arguments. Most calls return nothing. The two volume getters
 * return an int and pass -1 along with the method name. The string, not the C# method name,
 * selects the target, so renaming a wrapper is harmless but a change to a string changes which
 * method is called.
 */
using System;

/// <summary>
/// 【3D调2D布局的方法的统一类】
/// </summary>
public class PresenterCall2D {
    /// <summary>
    /// 通知用户配置
    /// </summary>
    public static void getUserConfigure() {
        AndroidProc.Call_0("getUserConfigure");
    }

    /// <summary>
    /// 通知网页列表配置
    /// </summary>
    public static void getPageListConfigure() {
        AndroidProc.Call_0("getPageListConfigure");
    }

    /// <summary>
    /// 设置偏好
    /// </summary>
    public static void setPreferenceSettingData(int cmdId, String val) {
        AndroidProc.Call_2<int, string>("setPreferenceSettingData", cmdId, val);
    }

    /// <summary>
    /// 获取偏好设置值
    /// </summary>
    public static void getPrefercenSettingData(int cmdId) {
        // The C# name differs in spelling from the string passed, and only the string is used to
        // reach the target.
        AndroidProc.Call_1<int>("getPreferenceSettingData", cmdId);
    }

    /// <summary>
    /// 黑眼镜设置入口
    /// </summary>
    public static void launchGlassSetting() {
        AndroidProc.Call_0("launchGlassSetting");
    }

    /// <summary>
    /// 通用埋点
    /// </summary>
    public static void CommonDataReport(int cmdId, string data) {
        // cmdId and data are forwarded unchanged; their meaning is defined on the receiving side.
        AndroidProc.Call_2<int, string>("CommonDataReport", cmdId, data);
    }

    /// <summary>
    /// 埋点Unity异常信息
    /// </summary>
    public static void uploadUnityException(string logString, string stackTrace) {
        AndroidProc.Call_2<string, string>("uploadUnityException", logString, stackTrace);
    }

    /// <summary>
    /// 退出
    /// </summary>
    public static void exit() {
        AndroidProc.Call_0("exit");
    }

    /// <summary>
    /// 黑眼晶升级检查更新
    /// </summary>
    public static void checkUpdate() {
        AndroidProc.Call_0("checkUpdate");
    }

    /// <summary>
    /// 请求下载黑眼晶升级文件
    /// </summary>
    public static void downloadUpdateFile() {
        AndroidProc.Call_0("downloadUpdateFile");
    }

    /// <summary>
    /// 安装黑眼晶升级文件
    /// </summary>
    public static void installApp() {
        AndroidProc.Call_0("installApp");
    }

    /// <summary>
    /// 获取最大系统音量
    /// </summary>
    public static int getMaxStreamMusicVolume() {
        // -1 is supplied alongside the method name as the fallback result for this int call.
        return AndroidProc.Call_0_r<int>("getMaxStreamMusicVolume", -1);
    }

    /// <summary>
    /// 获取当前系统音量
    /// </summary>
    public static int getCurrentStreamMusicVolume() {
        // Uses the same -1 fallback as the maximum-volume getter, so callers can compare the two
        // results directly.
        return AndroidProc.Call_0_r<int>("getCurrentStreamMusicVolume", -1);
    }

    /// <summary>
    /// 设置当前系统音量
    /// </summary>
    public static void setStreamMusicVolume(int volume) {
        AndroidProc.Call_1<int>("setStreamMusicVolume", volume);
    }

    /// <summary>
    /// 请求权限
    /// </summary>
    public static void getPermissionAllowed(int permissionId) {
        AndroidProc.Call_1<int>("getPermissionAllowed", permissionId);
    }

    /// <summary>
    /// 异常退出
    /// </summary>
    public static void exitWithPlayError(int errorCode) {
        AndroidProc.Call_1<int>("exitWithPlayError", errorCode);
    }
}
