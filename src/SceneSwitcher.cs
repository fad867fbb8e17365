/*
 * Owns the current scene state and runs the transitions between the five named scenes. SwitchScene
 * accepts a request only when no switch is running. It raises eHandleSceneSwitch with bStartSwitch
 * true and starts SwitchSceneInner, which hides the reticle, fades the FadeImage, unloads the
 * active scene and loads the target. It then raises the event again with bStartSwitch false.
 * m_destScene changes only at the end of that coroutine. The SceneSwitcherShowVRScene methods
 * parse JSON, fill Snapshot and PlayerPrefs, then call SwitchScene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 场景切换器
/// </summary>
public class SceneSwitcher : MonoBehaviour
{
     //默认场景进入动画 1--转亮， 0 --转暗
    public enum SceneAnimationType
    {
        EnBrightToDark = 0,
        EnDartToBright
    }

    /// <summary>
    /// 场景类型
    /// </summary>
    public enum SceneEnum
    {
        /// <summary>
        /// EnNoScene is a sentinel: SwitchScene ignores it, AnimationTrans maps it to an empty
        /// name, and GetReqeustDestScene returns it for requests without generic arguments.
        /// </summary>
        EnMainScene = 0,
        En3DScene,
        EnIMaxScene,
        EnWebScene,
        EnPictureScene,
        EnNoScene,
    }

    /// 当前/上一次状态
    private SceneEnum m_destScene = SceneEnum.EnMainScene;
    /// <summary>
    /// Stays EnNoScene until the first load, when LoadSceneAndSetActive copies the outgoing
    /// m_destScene into it. m_destScene starts at EnMainScene, so a first request for the main
    /// scene is dropped as already current.
    /// </summary>
    private SceneEnum m_lastScene = SceneSwitcher.SceneEnum.EnNoScene;

    /// 是否切换场景
    private bool m_bIsSwitching = false;
    /// <summary>
    /// True from an accepted SwitchScene call until the new scene has loaded; MainFrameEnviro reads
    /// it on disable to tell a switch from other disables.
    /// </summary>
    public bool IsSwitchingScene { get { return m_bIsSwitching; } }


    /// 切换场景的消息定义
    public event EventHandler<ScenceSwitchInfo> eHandleSceneSwitch;

    void Start()
    {

    }

    /// <summary>
    /// 获取当前场景类型
    /// </summary>
    public SceneEnum GetCurrentScene()
    {
        // Still returns the outgoing scene while a switch is under way, because m_destScene is
        // updated only after the load finishes.
        return m_destScene;
    }

    public SceneEnum GetLastScene()
    {
        return m_lastScene;
    }

    /// <summary>
    /// 场景切换
    /// </summary>
    /// <param name="switchTo">目标场景类型</param>
    /// <param name="animationType">场景切换动画类型</param>
    public void SwitchScene(SceneEnum switchTo, SceneAnimationType animationType = SceneAnimationType.EnDartToBright)
    {
        // Requests for EnNoScene, for the scene already current, or made while a switch runs are
        // dropped without an event; calling SwitchScene(EnWebScene) twice in one frame starts one
        // switch.
        if (switchTo == SceneEnum.EnNoScene || m_destScene == switchTo)
            return;
        if (m_bIsSwitching)
            return;

        // The flag is set before the start event is raised, so a handler that calls SwitchScene
        // again is rejected by the check above.
        m_bIsSwitching = true;
        // Start notification: unloadedScene is the scene being left and loadedScene the target;
        // Sky listens to this event to start its animation.
        ScenceSwitchInfo info = new ScenceSwitchInfo();
        info.animationType = SceneAnimationType.EnBrightToDark;
        info.unloadedScene = m_destScene;
        info.loadedScene = switchTo;
        info.bStartSwitch = true;
        if (eHandleSceneSwitch != null)
            eHandleSceneSwitch(this, info);

        StartCoroutine(SwitchSceneInner(switchTo, animationType));
    }

    /// <summary>
    /// Runs across frames: hide reticle, fade, unload, load, then update state and notify. If no
    /// object is tagged FadeImage, the active scene is not unloaded here and only the load step
    /// runs.
    /// </summary>
    IEnumerator SwitchSceneInner(SceneEnum switchTo, SceneAnimationType animationType = SceneAnimationType.EnDartToBright)
    {
        GameObject fadeGo = null;
        BtnColorCtrl _fadeCtrl = null;
        GameObject reticle = null;
        try
        {
            // The Reticle lookup happens only when a FadeImage exists; if nothing is tagged
            // Reticle, indexing the empty array throws, the catch swallows it and reticle stays
            // null.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("FadeImage");
            if (gos.Length > 0)
            {
                fadeGo = gos[0];

                gos = GameObject.FindGameObjectsWithTag("Reticle");
                reticle = gos[0];
            }
        }
        catch (Exception e)
        { }

        if (reticle == null || fadeGo == null)
        {
            Debug.Log("SceneSwitcher reticle1 null");
        }

        if (reticle)
        {
            // The reticle is deactivated for the transition; this method does not reactivate it.
            reticle.SetActive(false);
            reticle = null;
        }


        // 转场动画
        if (fadeGo)
        {
            Image fadeImg = fadeGo.GetComponent<Image>();
            if (fadeImg)
            { fadeImg.enabled = true; }

            // The coroutine waits on the value yielded from WaitForAlphaAnimationDone(0, 1, 0.5)
            // before unloading; without a BtnColorCtrl it moves on at once.
            _fadeCtrl = fadeGo.GetComponent<BtnColorCtrl>();
            if (_fadeCtrl)
            {
                yield return _fadeCtrl.WaitForAlphaAnimationDone(0f, 1f, 0.5f);
            }
            _fadeCtrl = null;
            fadeGo = null;

            // 卸载前一个场景
            SceneManager.UnloadScene(SceneManager.GetActiveScene().buildIndex);
        }

        ///场景跳转
        String destScene = AnimationTrans(switchTo);
        // Every accepted target maps to a name, since EnNoScene is filtered in SwitchScene; an
        // empty name would skip loading but still record switchTo below.
        if (destScene.Length != 0)
        {
            // Yielding the nested iterator makes this coroutine wait until LoadSceneAndSetActive
            // has finished.
            yield return LoadSceneAndSetActive(destScene);
        }

        // Built before m_destScene is overwritten, so unloadedScene still holds the previous scene
        // in the end notification.
        ScenceSwitchInfo switchInfo = new ScenceSwitchInfo();
        switchInfo.animationType = SceneAnimationType.EnBrightToDark;
        switchInfo.unloadedScene = m_destScene;
        switchInfo.loadedScene = switchTo;
        switchInfo.bStartSwitch = false;

        m_destScene = switchTo;
        // The flag is cleared before the end event, so handlers of that event may start another
        // switch.
        m_bIsSwitching = false;

        if (eHandleSceneSwitch != null)
            eHandleSceneSwitch(this, switchInfo);

    }

    ///动画结束, unity 回调
    public void AnimationDone(string _data)
    {
        // Reloads the scene recorded as current. These names must stay in step with
        // AnimationTrans.
        if (m_destScene == SceneEnum.EnNoScene)
        {
            return;
        }
        switch (m_destScene)
        {
            // LoadScene without a mode argument uses single mode and replaces all loaded scenes
            // with the named one.
            case SceneEnum.EnMainScene:
                SceneManager.LoadScene("MainScene");
                break;
            case SceneEnum.En3DScene:
                SceneManager.LoadScene("3603DScene");
                break;
            case SceneEnum.EnIMaxScene:
                SceneManager.LoadScene("IMax3DScene");
                break;
            case SceneEnum.EnWebScene:
                SceneManager.LoadScene("WebFlatScene");
                break;
			case SceneEnum.EnPictureScene:
                SceneManager.LoadScene("360PicScene");
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Maps a scene value to its scene name; for example EnIMaxScene gives IMax3DScene. EnNoScene
    /// and any other value give an empty string, which SwitchSceneInner treats as nothing to load.
    /// </summary>
    private string AnimationTrans(SceneEnum _sceneEnum)
    {
        string _loadSceneString = string.Empty;
        switch (_sceneEnum)
        {
            case SceneEnum.EnMainScene:
                {
                    _loadSceneString = "MainScene";
                }
                break;
            case SceneEnum.En3DScene:
                {
                    _loadSceneString = "3603DScene";
                }
                break;
            case SceneEnum.EnIMaxScene:
                {
                    _loadSceneString = "IMax3DScene";
                }
                break;
            case SceneEnum.EnWebScene:
                {
                    _loadSceneString = "WebFlatScene";
                }
                break;
            case SceneEnum.EnPictureScene:
                {
                    _loadSceneString = "360PicScene";
                }
                break;
            default:
                {

                }
                break;
        }

        return _loadSceneString;
    }

    private IEnumerator LoadSceneAndSetActive(string sceneName)
    {
        // Recorded before loading, while m_destScene still holds the outgoing scene.
        m_lastScene = m_destScene;
        // LoadSceneAsync without a mode loads in single mode, and the coroutine resumes once the
        // operation completes.
        yield return SceneManager.LoadSceneAsync(sceneName);
        // The last entry in the scene list is taken as the new scene and made active.
        Scene newlyLoadedScene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
        SceneManager.SetActiveScene(newlyLoadedScene);
    }

    /// <summary>
    /// Picks the scene for a request from the first generic argument of its runtime type. Main
    /// scene actions with an integer value above 100 go to the main scene and the others stay in
    /// the current one: value 101 gives EnMainScene, 100 gives GetCurrentScene(). Web, video and
    /// picture requests map to their scenes, other generic types stay put, and a non-generic
    /// request yields EnNoScene.
    /// </summary>
    public SceneSwitcher.SceneEnum GetReqeustDestScene(RequestArgs request)
    {
        SceneSwitcher.SceneEnum destScene = SceneSwitcher.SceneEnum.EnNoScene;
        Type[] t = request.GetType().GetGenericArguments();
        if (t.Length < 1)
        {
            return destScene;
        }
        ///MainSceneHandle
        if (t[0] == typeof(EMainSceneAction))
        {
            Request<EMainSceneAction> _mainSceneReq = request as Request<EMainSceneAction>;
            if ((int)_mainSceneReq.action > 100)
            {
                destScene = SceneSwitcher.SceneEnum.EnMainScene;
            }
            else
            {
                //活动处理--当前场景
                destScene = GetCurrentScene();
            }
        }
        else if (t[0] == typeof(EWebAction))
        {
            destScene = SceneSwitcher.SceneEnum.EnWebScene;
        }
        else if (t[0] == typeof(EVideoAction))
        {
            destScene = SceneSwitcher.SceneEnum.En3DScene;
        }
        else if (t[0] == typeof(EPictureAction))
        {
            destScene = SceneSwitcher.SceneEnum.EnPictureScene;
        }
        else
        {
            destScene = GetCurrentScene();
        }
        return destScene;
    }

    #region 电视版调起VRScene接口

    /// <summary>
    /// 根据json字符变化场景
    /// </summary>
    /// <param name="jsString"></param>
    /// <returns></returns>
    public bool SceneSwitcherShowVRScene(string jsString)
    {
        // Returns false only for a null or empty string. Any other input reaches a handler and
        // returns true even if that handler switches nothing. Invalid JSON makes
        // JsonMapper.ToObject throw, and the exception is not caught here.
        bool isJump = false;
        if (string.IsNullOrEmpty(jsString))
        {
            return false;
        }
        // Dispatches on the "scene" value. Anything other than the three names, or no scene,
        // goes to the home scene.
        JsonData jsData = JsonMapper.ToObject(jsString);
        if (jsData.Keys.Contains("scene") && jsData["scene"] != null && string.Compare(jsData["scene"].ToString(), "VideoScene") == 0)
        {
            SceneSwitcherShowVRSceneVideo(jsString);
        }
        else if (jsData.Keys.Contains("scene") && jsData["scene"] != null && string.Compare(jsData["scene"].ToString(), "SiteScene") == 0)
        {
            SceneSwitcherShowVRSceneWeb(jsString);
        }
        else if (jsData.Keys.Contains("scene") && jsData["scene"] != null && string.Compare(jsData["scene"].ToString(), "ImageScene") == 0)
        {
            SceneSwitcherShowVRSceneImage(jsString);
        }
        else
        {
            // pagelist may arrive as a string holding JSON, read through ToString. If it is an
            // embedded object, the first parse throws JsonException, and the value is serialized
            // with ToJson and parsed again.
            if (jsData != null && jsData.Keys.Contains("pagelist"))
            {
                if (jsData["pagelist"] != null)
                {
                    try
                    {
                        string pstr = jsData["pagelist"].ToString();
                        Snapshot.PageListInfo.pageList = JsonMapper.ToObject<PageListConfigInfo>(pstr);
                    }
                    catch (JsonException e) 
                    {
                        string pstr = jsData["pagelist"].ToJson();
                        Snapshot.PageListInfo.pageList = JsonMapper.ToObject<PageListConfigInfo>(pstr);
                    }

                }
            }

            // Requests the main scene after any page list has been stored.
            SceneSwitcherShowVRSceneDefault();
        }
        isJump = true;

        return isJump;
    }
    /// <summary>
    /// 视频场景
    /// </summary>
    /// <param name="jsString"></param>
    public void SceneSwitcherShowVRSceneVideo(string jsString)
    {
        try
        {
            JsonData jsData = JsonMapper.ToObject(jsString); ;

            // Unlike the web handler, a missing scene key is accepted here; the method returns
            // only when a scene is present and different.
            if (jsData.Keys.Contains("scene") && jsData["scene"] != null && string.Compare(jsData["scene"].ToString(), "VideoScene") != 0)
            {
                return;
            }
            if (!jsData.IsObject)
                return;

            // Both fields are cleared first, so a JsonException below leaves them null rather than
            // holding the previous video.
            Snapshot.VideoInfo.mPlayInfo = null;
            Snapshot.VideoInfo.mDicFtInfo = null;
            PlayInfo playInfo = JsonMapper.ToObject<PlayInfo>(jsString);
            // With no formats or an empty list, mDicFtInfo stays null.
            if (playInfo.Fts != null && playInfo.Fts.Length > 0)
            {
                Dictionary<string, FtInfo> ftdic = new Dictionary<string, FtInfo>();
                foreach (FtInfo info in playInfo.Fts)
                {
                    // A format with neither URL is skipped. A repeated type makes Add throw, which
                    // the JsonException catch does not cover.
                    if (string.IsNullOrEmpty(info.playUrl)
                        && string.IsNullOrEmpty(info.fullUrl))
                    {
                        continue;
                    }
                    ftdic.Add(info.type, info);
                }
                Snapshot.VideoInfo.mDicFtInfo = ftdic;
            }



            Snapshot.VideoInfo.mPlayInfo = playInfo;

            // The type is stored even when no case matches. FULL_3D_TB switches to En3DScene and
            // NORMAL_3D_LR to EnIMaxScene. Any other value leaves the scene as it is, with the
            // info already in Snapshot.
            PlayerPrefs.SetString("videotype", playInfo.type);
            switch (playInfo.type)
            {
                case "UNKNOWN":
                case "NORMAL_2D":
                case "NORMAL_3D_LR":
                case "NORMAL_3D_TB":
                    SwitchScene(SceneSwitcher.SceneEnum.EnIMaxScene);
                    break;

                case "FULL_2D":
                case "FULL_3D_LR":
                case "FULL_3D_TB":
                    SwitchScene(SceneSwitcher.SceneEnum.En3DScene);
                    break;
                default:
                    break;
            }
        }
        catch (JsonException ex)
        {
            //基础json解析
        }

    }
    /// <summary>
    /// 网页场景
    /// </summary>
    /// <param name="jsString"></param>
    public void SceneSwitcherShowVRSceneWeb(string jsString)
    {
        // Here the scene key must exist and equal SiteScene, and siteurl must be present;
        // otherwise the method returns before changing any state.
        JsonData jsData = JsonMapper.ToObject(jsString);
        System.Collections.IDictionary dict = (System.Collections.IDictionary)jsData;

        if ((!dict.Contains("scene")) ||
                string.Compare(jsData["scene"].ToString(), "SiteScene") != 0)
        {
            return;
        }

        if (dict.Contains("siteurl"))
        {
            string str = jsData["siteurl"].ToString();
            if (str != null)
            {
                PlayerPrefs.SetString("siteurl", str);
                Snapshot.WebpageInfo.mWebpageUrl = str;
            }
        }
        else
        {
            return;
        }
        // A missing sitetitle leaves the stored preference and the Snapshot title from the
        // previous call.
        if (dict.Contains("sitetitle"))
        {
            string str = jsData["sitetitle"].ToString();
            if (str != null)
            {
                PlayerPrefs.SetString("sitetitle", str);
                Snapshot.WebpageInfo.mWebpageTitle = str;
            }
        }
        //加载自定义js 路径
        PlayerPrefs.SetString("JSContentFilePath", Snapshot.CommonInfo.mXBaseJSFilePath);
        // The script and config paths are copied from Snapshot.CommonInfo into PlayerPrefs on
        // every web request.
        PlayerPrefs.SetString("XBaseConfigFilePath", Snapshot.CommonInfo.mXBaseConfigFilePath);
        // Absent optional fields are reset to empty or 0, so values from an earlier page do not
        // carry over.
        if (dict.Contains("ipName"))
        {
            string str = jsData["ipName"].ToString();
            if (str != null)
            {
                Snapshot.WebpageInfo.mIpName = str;
            }
        }
        else
        {
            Snapshot.WebpageInfo.mIpName = string.Empty;
        }
        if (dict.Contains("ipId"))
        {
            string str = jsData["ipId"].ToString();
            if (str != null)
            {
                // int.Parse takes the text of a JSON number or a numeric string, so both 12 and
                // the string 12 give 12. Other text throws FormatException, which is not caught,
                // so the switch at the end does not happen.
                Snapshot.WebpageInfo.mIpId = int.Parse(str);
            }
        }
        else
        {
            Snapshot.WebpageInfo.mIpId = 0;
        }

        if (dict.Contains("videoName"))
        {
            string str = jsData["videoName"].ToString();
            if (str != null)
            {
                Snapshot.WebpageInfo.mVideoName = str;
            }
        }
        else
        {
            Snapshot.WebpageInfo.mVideoName = string.Empty;
        }
        if (dict.Contains("videoId"))
        {
            string str = jsData["videoId"].ToString();
            if (str != null)
            {
                Snapshot.WebpageInfo.mVideoId = int.Parse(str);
            }
        }
        else
        {
            Snapshot.WebpageInfo.mVideoId = 0;
        }
        if (dict.Contains("duration"))
        {
            string str = jsData["duration"].ToString();
            if (str != null)
            {
                Snapshot.WebpageInfo.mDuration = int.Parse(str);
            }
        }
        else
        {
            Snapshot.WebpageInfo.mDuration = 0;
        }
        if (dict.Contains("bannerType"))
        {
            string str = jsData["bannerType"].ToString();
            if (str != null)
            {
                Snapshot.WebpageInfo.mBannerType = int.Parse(str);
            }
        }
        else
        {
            Snapshot.WebpageInfo.mBannerType = 0;
        }
        SwitchScene(SceneSwitcher.SceneEnum.EnWebScene);
    }

    /// <summary>
    /// 图片场景
    /// </summary>
    /// <param name="jsString"></param>
    public void SceneSwitcherShowVRSceneImage(string jsString)
    {
        // As in the video handler, a missing scene key is accepted. Nothing changes unless siteurl
        // is present and not null, and the title defaults to empty.
        JsonData jsData = JsonMapper.ToObject(jsString);
        if (jsData.Keys.Contains("scene") && jsData["scene"] != null && string.Compare(jsData["scene"].ToString(), "ImageScene") != 0) { return; }

        string imageUrl = string.Empty;
        string imageTitle = string.Empty;

        if (jsData.Keys.Contains("siteurl") && jsData["siteurl"] != null)
        {
            imageUrl = jsData["siteurl"].ToString();
            if (jsData.Keys.Contains("sitetitle") && jsData["sitetitle"] != null)
            {
                imageTitle = jsData["sitetitle"].ToString();
            }
            // The picture URL is stored under the pictype preference key, while only the title
            // goes into Snapshot.
            PlayerPrefs.SetString("pictype", imageUrl);
            Snapshot.Pic360Info.mPicTitle = imageTitle;

            SwitchScene(SceneSwitcher.SceneEnum.EnPictureScene);
        }

    }
    /// <summary>
    /// 默认场景
    /// </summary>
    public void SceneSwitcherShowVRSceneDefault()
    {
        SwitchScene(SceneSwitcher.SceneEnum.EnMainScene);
    }
    #endregion
}
