using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// "WebFlatScene": the web view plug-in (XBaseViewPlugin), WebPresenter with its WebExecutor,
        /// WebFlatEnviro, and under "World" the page surfaces: the flat page (WebPageFlat, 16 x 9
        /// at z 10, a pixel of the 2560 x 1440 display area every 1/160), the big IMAX plane with its
        /// right-eye copy, the sphere and the per-eye panels. The page controls (back, forward,
        /// refresh, full screen, page up and down) lie on a canvas low in front, the video controls
        /// (seek and volume sliders, play, pause, mode popup, lock, zoom, return, title) on another;
        /// SearchAndFavCanvas above the page takes the bookmark buttons. The control bar is the one
        /// Settings builds (SceneCtrl), which gains SceneCtrlConfig and the page zoom button; its
        /// brightness panel is the web view's. Canvases are 1/200 of a unit a pixel.
        /// </summary>
        static partial void Web(string scene, List<GameObject> made)
        {
            if (scene != "WebFlatScene")
            {
                return;
            }

            Obj("XBaseViewPlugin", null, made, typeof(XBaseViewPlugin));
            GameObject presenterGo = Obj("WebPresenter", null, made, typeof(WebPresenter));
            WebPresenter presenter = presenterGo.GetComponent<WebPresenter>();
            WebExecutor ext = Obj("WebExecutor", presenterGo, made, typeof(WebExecutor)).GetComponent<WebExecutor>();
            Obj("WebFlatEnviro", null, made, typeof(WebFlatEnviro));

            // The page surfaces; each shares the web texture, the video ones take ChangeShader.
            GameObject world = Obj("World", null, made);
            GameObject whole = Obj("WholeWebView", world, made);
            ext.mWholeWebView = whole;
            ext.mWebPage = WebSurface("WebPageFlat", whole, made, new Vector3(0f, 1f, 10f), new Vector3(16f, 9f, 1f), typeof(WebPageFlat), typeof(BoxCollider));
            ext.mWebPageMax = WebSurface("WebPageMax", whole, made, new Vector3(0f, 1f, 12f), new Vector3(24f, 13.5f, 1f), typeof(WebImaxTeleport), typeof(BoxCollider), typeof(ChangeShader));
            ext.mWebPageMaxRight = WebSurface("WebPageMaxRight", whole, made, new Vector3(0f, 1f, 12f), new Vector3(24f, 13.5f, 1f), typeof(ChangeShader));
            // The camera stands inside the sphere, where no box takes the gaze.
            ext.mWebSphere = WebSurface("WebSphere", whole, made, Vector3.zero, new Vector3(50f, 50f, 50f), typeof(WebSphere), typeof(ChangeShader));
            ext.mWebVRLR = Obj("WebVRLR", whole, made, typeof(WebVRLR));
            ext.mWebVRLRLeft = WebSurface("WebVRLeft", ext.mWebVRLR, made, new Vector3(-1f, 0f, 10f), Vector3.one, typeof(ChangeShader));
            ext.mWebVRLRRight = WebSurface("WebVRRight", ext.mWebVRLR, made, new Vector3(1f, 0f, 10f), Vector3.one, typeof(ChangeShader));
            ext.mWebVRNormal = Obj("WebVRNormal", whole, made);
            ext.mRoundPlaneGround = Obj("RoundPlaneGround", world, made);
            foreach (GameObject surface in new[] { ext.mWebPageMax, ext.mWebPageMaxRight, ext.mWebSphere, ext.mWebVRLR, ext.mWebVRNormal })
            {
                surface.SetActive(false);
            }

            // Two eyes for the per-eye panels.
            Transform cam = made.Find(g => g.name == "Main Camera").transform;
            if (cam.GetComponentsInChildren<PseudoEye>(true).Length == 0)
            {
                Obj("Left Eye", cam.gameObject, made, typeof(Camera), typeof(PseudoEye)).GetComponent<PseudoEye>().eye = PseudoEye.Eye.Left;
                Obj("Right Eye", cam.gameObject, made, typeof(Camera), typeof(PseudoEye)).GetComponent<PseudoEye>().eye = PseudoEye.Eye.Right;
            }

            // The page controls.
            GameObject pageCtrl = WebCanvas("WebPageCtrl", made, new Vector3(0f, -1.2f, 3f));
            ext.mWebPageCtrl = pageCtrl.GetComponent<Canvas>();
            WebButton("Back", pageCtrl, made, new Vector2(-300f, 0f), presenter.HandleBackward);
            WebButton("Forward", pageCtrl, made, new Vector2(-200f, 0f), presenter.HandleForward);
            WebButton("Refresh", pageCtrl, made, new Vector2(-100f, 0f), presenter.HandleRefresh);
            ext.mFullScreen = WebButton("FullScreen", pageCtrl, made, new Vector2(300f, 0f), presenter.HandleEnableWebPageMax);
            ext.mFullScreen.SetActive(false);
            ext.mPageUpBtnArea = WebButton("PageUp", pageCtrl, made, new Vector2(700f, 200f), presenter.HandleWebPageUp);
            PointerEntries(ext.mPageUpBtnArea, presenter.HandleWebPageUpStart, presenter.HandleWebPageUpEnd);
            ext.mPageDownBtnArea = WebButton("PageDown", pageCtrl, made, new Vector2(700f, 100f), presenter.HandleWebPageDown);
            PointerEntries(ext.mPageDownBtnArea, presenter.HandleWebPageDownStart, presenter.HandleWebPageDownEnd);
            WebPageFlat flat = ext.mWebPage.GetComponent<WebPageFlat>();
            flat.mPageUpBtn = ext.mPageUpBtnArea;
            flat.mPageDownBtn = ext.mPageDownBtnArea;

            ext.mWebPageMaxCtrl = WebCanvas("WebPageMaxCtrl", made, new Vector3(0f, -1.5f, 4f)).GetComponent<Canvas>();
            ext.mWebVRVideoCtrl = WebCanvas("WebVRVideoCtrl", made, new Vector3(0f, -1.5f, 4f)).GetComponent<Canvas>();
            ext.mWebVRVideoCtrl.gameObject.SetActive(false);
            GameObject searchAndFav = WebCanvas("SearchAndFavCanvas", made, new Vector3(0f, 2.5f, 3f));
            presenter.m_SearchAndFavCanvas = searchAndFav.GetComponent<Canvas>();

            // The video controls: a row of buttons with the seek slider above it; WebExecutor sets
            // the buttons' x when it shows them.
            GameObject videoCtrl = WebCanvas("WebVideoCtrl", made, new Vector3(0f, -1.5f, 4f));
            ext.mVideoCtrlFixMenu = Obj("VideoCtrlFixMenu", videoCtrl, made, typeof(Image));
            GameObject area = Obj("VideoCtlArea", ext.mVideoCtrlFixMenu, made, typeof(Image));
            ext.mVideoCtlArea = area;
            ext.mVideoCtrlBk = Obj("VideoCtrlBk", area, made, typeof(Image));
            ext.mWebExtraBtnArea = Obj("WebExtraBtnArea", videoCtrl, made, typeof(Image));
            ext.mWebExtraBtnArea.SetActive(false);
            ext.mVideoCtrlShowBtnArea = WebButton("VideoCtrlShow", videoCtrl, made, new Vector2(0f, -100f), presenter.HandleVideoCtrlShow);
            ext.mVideoCtrlShowBtnArea.SetActive(false);
            GameObject progress = Obj("ProgressSliderArea", area, made, typeof(Image));
            progress.transform.localPosition = new Vector3(0f, 80f, 0f);
            ext.m_ProgressSliderArea = progress;
            presenter.m_ProgressSliderArea = progress;
            presenter.m_Slider = WebSlider("Slider", progress, made, new Vector2(0f, 0f), 400f);
            presenter.m_TimeText = Obj("Time", progress, made, typeof(Text)).GetComponent<Text>();
            presenter.m_TimeText.transform.localPosition = new Vector3(300f, 0f, 0f);
            ext.mWebPlayBtn = WebButton("Play", area, made, new Vector2(0f, 0f), presenter.HandlePlayWebVideo);
            ext.mWebPauseBtn = WebButton("Pause", area, made, new Vector2(0f, 0f), presenter.HandlePauseWebVideo);
            ext.mVolumePopupMenu = Obj("Volume", area, made, typeof(Image));
            ext.mVolumnSlider = WebSlider("VolumeSlider", ext.mVolumePopupMenu, made, new Vector2(0f, 150f), 200f);
            ext.mLockBtn = WebButton("Lock", area, made, new Vector2(0f, 0f), presenter.HandleUnlockImaxCtrl);
            ext.mUnlockBtn = WebButton("Unlock", area, made, new Vector2(0f, 0f), presenter.HandleLockImaxCtrl);
            ext.mImaxZoomBtn = WebButton("ImaxZoom", area, made, new Vector2(0f, 0f), presenter.HandlePageZoom);
            ext.mImaxZoomX1Sprite = Art("imaxZoomX1");
            ext.mImaxZoomX2Sprite = Art("imaxZoomX2");
            ext.mImaxZoomX3Sprite = Art("imaxZoomX3");
            ext.mWebReturnNormalBtnArea = WebButton("ReturnNormal", area, made, new Vector2(0f, 0f), presenter.HandleRevertFromIMax);
            ext.mVideoTitle = Obj("VideoTitle", area, made, typeof(Image));
            ext.mVideoTitle.transform.localPosition = new Vector3(0f, 140f, 0f);
            ext.mWebVideoTitle = Obj("Text", ext.mVideoTitle, made, typeof(Text)).GetComponent<Text>();
            ext.mVedioMode = WebModePopup(videoCtrl, area, made, presenter);

            WebImaxTeleport imax = ext.mWebPageMax.GetComponent<WebImaxTeleport>();
            imax.m_LockObject = ext.mLockBtn;
            imax.m_UnLockObject = ext.mUnlockBtn;
            imax.m_playCtrlArea = area;
            imax.m_videoName = ext.mVideoTitle;
            imax.m_ReticleCtrl = cam.GetComponent<ReticleCtrl>();

            // The control bar that Settings builds, with the page zoom button.
            GameObject bar = made.Find(g => g.name == "SceneCtrl") ?? Obj("SceneCtrl", null, made, typeof(SceneCtrl));
            ext.mSceneCtrl = bar;
            imax.m_SceneCtrlCanvas = bar;
            ext.mPageZoomBtn = WebButton("PageZoom", bar, made, new Vector2(0f, 0f), presenter.HandlePageZoom);
            ext.mPageZoomBtn.transform.localPosition = new Vector3(1.25f, -1.9f, 2.5f);
            ext.mPageZoomBtn.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
            ext.mPageZoomX1Sprite = Art("pageZoomX1");
            ext.mPageZoomX1HoverSprite = Art("pageZoomX1Hover");
            ext.mPageZoomX2Sprite = Art("pageZoomX2");
            ext.mPageZoomX2HoverSprite = Art("pageZoomX2Hover");
            ext.mPageZoomX3Sprite = Art("pageZoomX3");
            ext.mPageZoomX3HoverSprite = Art("pageZoomX3Hover");
            ext.mPageZoomBtn.GetComponent<BtnAnim2>().m_spriteNormal = ext.mPageZoomX1Sprite;
            SceneCtrlConfig config = Obj("SceneCtrlConfig", bar, made, typeof(SceneCtrlConfig)).GetComponent<SceneCtrlConfig>();
            config.mReturnHomeBtn = WebChild(bar, "Home");
            config.mResetBtn = WebChild(bar, "Reset");
            config.mBrightnessBtn = WebChild(bar, "Brightness");
            config.mVoiceBtn = WebChild(bar, "Voice");
            config.mPageZoomBtn = ext.mPageZoomBtn;

            GameObject brightness = made.Find(g => g.name == "BrightnessPresenter");
            ext.mBrightControl = brightness != null ? WebChild(brightness, "BrightnessArea") : null;
            ext.mDistanceArea = Obj("DistanceArea", null, made);
            ext.mDistanceArea.SetActive(false);
        }

        static GameObject WebChild(GameObject parent, string name)
        {
            Transform t = parent.transform.Find(name);
            return t != null ? t.gameObject : null;
        }

        /// <summary>A page surface: a unit quad (MeshFilter, MeshRenderer; a box, if given, for the gaze) scaled to its size.</summary>
        static GameObject WebSurface(string name, GameObject parent, List<GameObject> made, Vector3 position, Vector3 scale, params System.Type[] components)
        {
            GameObject go = Obj(name, parent, made, typeof(MeshFilter), typeof(MeshRenderer));
            foreach (System.Type t in components)
            {
                go.AddComponent(t);
            }
            Mesh quad = new Mesh { name = "Quad" };
            quad.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
            quad.triangles = new[] { 0, 2, 1, 2, 3, 1 };
            go.GetComponent<MeshFilter>().sharedMesh = quad;
            if (go.GetComponent<BoxCollider>() != null)
            {
                go.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.01f);
            }
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            return go;
        }

        /// <summary>A canvas root at a place in front, facing the camera, 1/200 of a unit a pixel.</summary>
        static GameObject WebCanvas(string name, List<GameObject> made, Vector3 position)
        {
            GameObject go = Obj(name, null, made, typeof(Canvas), typeof(GraphicRaycaster));
            go.transform.localPosition = position;
            go.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
            return go;
        }

        /// <summary>
        /// A gaze button (BtnAnim2 with its hover image and label) of 60 x 60 pixels, whose click
        /// runs onClick if given.
        /// </summary>
        static GameObject WebButton(string name, GameObject parent, List<GameObject> made, Vector2 position, UnityAction onClick)
        {
            GameObject go = Obj(name, parent, made, typeof(Image), typeof(Button), typeof(BoxCollider));
            go.transform.localPosition = new Vector3(position.x, position.y, -1f);
            ((RectTransform)go.transform).sizeDelta = new Vector2(60f, 60f);
            go.GetComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
            Obj("HoverBK", go, made, typeof(Image));
            Obj("Text", go, made, typeof(Text));
            go.AddComponent<BtnAnim2>();
            if (onClick != null)
            {
                go.GetComponent<Button>().onClick.AddListener(onClick);
            }
            return go;
        }

        /// <summary>A slider from 0 to 100, left to right, dragged by gaze (TeleportDrag), 30 pixels high.</summary>
        static Slider WebSlider(string name, GameObject parent, List<GameObject> made, Vector2 position, float width)
        {
            GameObject go = Obj(name, parent, made, typeof(Slider), typeof(TeleportDrag), typeof(BoxCollider));
            go.transform.localPosition = new Vector3(position.x, position.y, -1f);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, 30f);
            go.GetComponent<BoxCollider>().size = new Vector3(width, 30f, 1f);
            Slider slider = go.GetComponent<Slider>();
            slider.maxValue = 100f;
            return slider;
        }

        /// <summary>
        /// The video mode popup: its button opens the list of the seven modes (EVideoMode), each
        /// playing the video in that mode.
        /// </summary>
        static GameObject WebModePopup(GameObject canvas, GameObject area, List<GameObject> made, WebPresenter presenter)
        {
            GameObject mode = WebButton("VideoMode", area, made, new Vector2(0f, 0f), null);
            PopupMenu menu = mode.AddComponent<PopupMenu>();
            menu.m_Canvas = canvas.GetComponent<Canvas>();
            menu.m_BtnArea = mode;
            menu.m_PopupBk = Obj("PopupBK", mode, made, typeof(Image));
            menu.m_PopupBk.SetActive(false);
            menu.m_PopupArea = Obj("PopupArea", mode, made, typeof(Image), typeof(BtnColorCtrl));
            // From the button's centre up to the top of the last mode button.
            ((RectTransform)menu.m_PopupArea.transform).pivot = new Vector2(0.5f, 0f);
            ((RectTransform)menu.m_PopupArea.transform).sizeDelta = new Vector2(60f, 520f);
            menu.m_PopupArea.SetActive(false);
            menu.m_BtnArray = new GameObject[7];
            for (int i = 0; i < menu.m_BtnArray.Length; i++)
            {
                int source = i;
                menu.m_BtnArray[i] = WebButton("Mode" + i, menu.m_PopupArea, made, new Vector2(0f, 70f * (i + 1)), () => presenter.playVideoMode(source));
            }
            mode.GetComponent<Button>().onClick.AddListener(() => menu.ShowPopupArea());
            return mode;
        }
    }
}
