using System;
using UnityEngine;

/// <summary>
/// Ids and sizes are uint here but int in FtInfo, so converting between the two needs casts.
/// </summary>
public class VideoFt
{
    /// <summary>
    /// id
    /// </summary>
    public uint id { get; set; }
    /// <summary>
    /// 视频id
    /// </summary>
    public uint movieId { get; set; }
    /// <summary>
    /// 视频类型
    /// </summary>
    public string type { get; set; }
    /// <summary>
    /// 视频播放url
    /// </summary>
    public string playUrl { get; set; }
    /// <summary>
    /// 视频完整url : 用于流量统计
    /// </summary>
    public string fullUrl { get; set; }
    /// <summary>
    /// 视频大小
    /// </summary>
    public string fileSize { get; set; }
    /// <summary>
    /// 视频md5
    /// </summary>
    public string fileHash { get; set; }
    /// <summary>
    /// 视频长
    /// </summary>
    public uint width { get; set; }
    /// <summary>
    /// 视频宽 
    /// </summary>
    public uint height { get; set; }
}


/// <summary>
/// Static strings rather than an enum, so the text values, not the member names, are what gets
/// compared.
/// </summary>
public struct SWebType
{
    ///<summary>
    /// 播放类型。None表示无。
    ///</summary>
    public static string contentNone = "none";
    ///<summary>
    /// 播放类型。Video表示视频。
    ///</summary>
    public static string contentVideo = "video";
    ///<summary>
    /// 播放类型。Panorama-Picture表示全景图片。
    ///</summary>
    public static string contentPanPict = "panorama-picture";
    ///<summary>
    /// 播放类型。Panorama-Video表示全景视频。
    ///</summary>
    public static string contentPanVideo = "panorama-video";
    ///<summary>
    /// 播放类型。Video-Live表示直播视频。
    ///</summary>
    public static string contentLive = "video-live";
}


/// <summary>
/// The value of panorama180 has no underscore before 180, while panorama180LR has one. Keep the
/// text exactly as written.
/// </summary>
public struct SWebSpliteType
{
    ///<summary>
    /// 视频分割类型。NONE表示无。
    ///</summary>
    public static string none = "NONE";
    ///<summary>
    /// 视频分割类型。NORMAL_2D表示二维视频。
    ///</summary>
    public static string normal2D = "NORMAL_2D";
    ///<summary>
    /// 视频分割类型。NORMAL_3D_LR表示左右分割三维视频。
    ///</summary>
    public static string normal3DLR = "NORMAL_3D_LR";
    ///<summary>
    /// 视频分割类型。NORMAL_3D_TB表示上下分割三维视频。
    ///</summary>
    public static string normal3DTB = "NORMAL_3D_TB";
    ///<summary>
    /// 视频分割类型。PANORAMA_2D表示全景视频。
    ///</summary>
    public static string panorama2D = "PANORAMA_2D";
    ///<summary>
    /// 视频分割类型。PANORAMA_LR表示左右分割全景视频。
    ///</summary>
    public static string panoramaLR = "PANORAMA_LR";
    ///<summary>
    /// 视频分割类型。PANORAMA_TB表示上下分割全景视频。
    ///</summary>
    public static string panoramaTB = "PANORAMA_TB";
    ///<summary>
    /// 视频分割类型。PANORAMA_180表示半球视频。
    ///</summary>
    public static string panorama180 = "PANORAMA180";
    ///<summary>
    /// 视频分割类型。PANORAMA180_LR表示左右半球视频。
    ///</summary>
    public static string panorama180LR = "PANORAMA180_LR";
}
/// <summary>
/// These values are upper case with underscores, unlike SWebType's lower-case hyphenated ones, so
/// the two sets are not interchangeable.
/// </summary>
public struct SWebMediaType
{
    ///<summary>
    /// 视频或图片播放类型。NONE表示无；
    ///</summary>
    public static string none = "NONE";
    ///<summary>
    /// 视频或图片播放类型。VIDEO表示视频；
    ///</summary>
    public static string video = "VIDEO";
    ///<summary>
    /// 视频或图片播放类型。PANORAMA_PICTURE表示全范围图片；
    ///</summary>
    public static string panoramaPicture = "PANORAMA_PICTURE";
    ///<summary>
    /// 视频或图片播放类型。PANORAMA_VIDEO表示全范围视频；
    ///</summary>
    public static string panoramaVideo = "PANORAMA_VIDEO";
}
public struct SWebSyroType
{
    ///<summary>
    /// 陀螺仪类型。NONE表示没有；
    ///</summary>
    public static string none = "NONE";
    ///<summary>
    /// 陀螺仪类型。WEB表示使用web JS API控制反向角度变化；
    ///</summary>
    public static string webInner = "WEB_INNER";
    ///<summary>
    /// 陀螺仪类型。GYRO表示使用操纵杆或PC端 方向键控制反向角度变化；
    ///</summary>
    public static string outside_controller = "OUTSIDE_CONTROLLER";
}
/// <summary>
/// The constructor and Clear set the same defaults, with interaction on. Change them together.
/// </summary>
public class WebMediaArgs
{
    public WebMediaArgs()
    {
        mMediaType = SWebMediaType.none;
        mSplitType = SWebSpliteType.none;
        mGyroType = SWebSyroType.none;
        mInteraction = true;
    }

    public string mMediaType { get; set; }
    public string mSplitType { get; set; }
    public string mGyroType { get; set; }
    public bool mInteraction { get; set; }

    public void Clear()
    {
        mMediaType = SWebMediaType.none;
        mSplitType = SWebSpliteType.none;
        mGyroType = SWebSyroType.none;
        mInteraction = true;
    }
}

/// <summary>
/// 视频详情
/// </summary>
public class VideoInfo : EventArgs
{
    /// <summary>
    /// 回调函数
    /// </summary>
    public enum ENNotifyType
    {
        /// <summary>
        /// This is the only member, so a NotifyTexture handler can receive only this value.
        /// </summary>
        textureDownloadOK,
    };

    /// <summary>
    /// A NotifyTexture delegate can hold several handlers, and all of them run on one invoke.
    /// </summary>
    public delegate void NotifyTexture(ENNotifyType type);

    /// <summary>
    /// id
    /// </summary>
    public uint id { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 简介
    /// </summary>
    public string desc { get; set; }
    /// <summary>
    /// 全部描述
    /// </summary>
    public string fullDesc { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public string type { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public string category { get; set; }
    /// <summary>
    /// 标签
    /// </summary>
    public string[] tag { get; set; }
    /// <summary>
    /// 小图
    /// </summary>
    public string[] smallThumbnails { get; set; }
    /// <summary>
    /// 大图
    /// </summary>
    public string[] bigThumbnails { get; set; }
    /// <summary>
    /// 集数
    /// </summary>
    public uint remarks { get; set; }
    /// <summary>
    /// 评分
    /// </summary>
    public string score { get; set; }
    /// <summary>
    /// 播放数量
    /// </summary>
    public uint playCount { get; set; }
    /// <summary>
    /// 时长
    /// </summary>
    public uint duration { get; set; }
    /// <summary>
    /// 年份
    /// </summary>
    public uint year { get; set; }
    /// <summary>
    /// 地区
    /// </summary>
    public string area { get; set; }
    /// <summary>
    /// 演员
    /// </summary>
    public string actor { get; set; }
    /// <summary>
    /// pageType
    /// </summary>
    public string pageType { get; set; }
    /// <summary>
    /// fts
    /// </summary>
    public VideoFt[] ft { get; set; }
    /// <summary>
    /// sprite
    /// </summary>
    public Sprite sprite { get; set; }
    /// <summary>
    /// texture
    /// </summary>
    public Texture texture { get; set; }
    /// <summary>
    /// 触发texture下载完成事件
    /// </summary>
    public NotifyTexture videoInfoEvent { get; set; }

    public void Clear()
    {
        // Numbers go back to 0 and references to null. The arrays are dropped rather than emptied,
        // so readers must handle null tag, thumbnail and ft after Clear.
        id = 0;
        name = null;
        desc = null;
        fullDesc = null;
        type = null;
        category = null;
        tag = null;
        smallThumbnails = null;
        bigThumbnails = null;
        remarks = 0;
        score = null;
        playCount = 0;
        duration = 0;
        year = 0;
        area = null;
        actor = null;
        pageType = null;
        ft = null;
        // Only the references are released. The sprite and texture objects are not destroyed here.
        sprite = null;
        texture = null;
        // Nulling the callback removes every handler, so no texture notification reaches the old
        // listeners.
        videoInfoEvent = null;
    }
};

/// <summary>
/// 3D网站
/// </summary>
public class WebInfo : EventArgs
{
    /// <summary>
    /// id
    /// </summary>
    public uint id { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 网站连接
    /// </summary>
    public string siteUrl { get; set; }
    /// <summary>
    /// 图标URL
    /// </summary>
    public string iconUrlTd { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// sprite
    /// </summary>
    public Sprite sprite { get; set; }
    /// <summary>
    /// texture
    /// </summary>
    public Texture texture { get; set; }
}
