using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // The skybox material every scene's lighting settings name: one asset shared by the scenes.
        static readonly Material settingsSkybox = new Material(Shader.Find("Skybox/6 Sided")) { name = "Skybox" };

        /// <summary>
        /// The settings parts of the scenes: the control bar (SceneCtrl: home, reset, brightness,
        /// voice), the brightness panel with its slider and sphere, the re-centre hint and countdown,
        /// AutoTest, and the sky; MainScene adds the Sky animator and UICommon, the movie scenes
        /// MovieSceneSkybox, "360PicScene" the picture viewer with its head-following buttons on a
        /// curved canvas. The camera stands at the origin looking along +z; the control bar and the
        /// brightness slider lie low in front (y -1.9, z 2.5), under the menu. Their roots stand at
        /// the origin, so a re-centre turns them round the camera.
        /// </summary>
        static partial void Settings(string scene, List<GameObject> made)
        {
            if (scene != "MainScene" && scene != "IMax3DScene" && scene != "3603DScene" && scene != "360PicScene" && scene != "WebFlatScene")
            {
                return;
            }
            RenderSettings.skybox = settingsSkybox;
            Obj("AutoTest", null, made, typeof(AutoTest));

            GameObject bar = SettingsControlBar(made);
            GameObject bright = SettingsBrightness(bar, made);
            SettingsReset(new[] { bar, bright }, made);

            switch (scene)
            {
                case "MainScene":
                    Obj("Sky", null, made, typeof(Animator), typeof(Sky));
                    Obj("UICommon", null, made, typeof(UICommon)).GetComponent<UICommon>().m_skin = new GUISkin();
                    break;
                case "IMax3DScene":
                case "3603DScene":
                    Obj("MovieSceneSkybox", null, made, typeof(MovieSceneSkybox)).GetComponent<MovieSceneSkybox>().mSkybox = settingsSkybox;
                    break;
                case "360PicScene":
                    SettingsPictures(made);
                    break;
            }
        }

        /// <summary>
        /// What ties the settings parts to the player's and the web view's, built after them: the
        /// re-centre turns the player and the web pages too; the flat screen's panels follow it; the
        /// web view shows the re-centre area and the distance panel.
        /// </summary>
        static partial void SettingsLinks(string scene, List<GameObject> made)
        {
            ResetPresenter reset = made.Select(g => g.GetComponent<ResetPresenter>()).FirstOrDefault(p => p);
            if (!reset)
            {
                return;
            }
            GameObject player = made.Find(g => g.GetComponent<Player>());
            GameObject web = made.Find(g => g.name == "World");
            reset.resetObject = reset.resetObject.Concat(new[] { player, web }.Where(g => g)).ToArray();
            if (player)
            {
                SettingsPlayer(player.GetComponent<Player>(), made);
            }
            WebExecutor ext = made.Select(g => g.GetComponentInChildren<WebExecutor>(true)).FirstOrDefault(e => e);
            if (ext)
            {
                SettingsWeb(ext, reset.GetComponentInChildren<ResetArea>(true).gameObject, made);
            }
        }

        /// <summary>The control bar: SceneCtrl with its four buttons wired to it.</summary>
        static GameObject SettingsControlBar(List<GameObject> made)
        {
            GameObject bar = Obj("SceneCtrl", null, made, typeof(SceneCtrl));
            SceneCtrl ctrl = bar.GetComponent<SceneCtrl>();
            Vector2 size = new Vector2(0.4f, 0.3f);
            SettingsButton("Home", bar, made, new Vector3(-0.75f, -1.9f, 2.5f), size, ctrl.ClickReturnBackBtn);
            SettingsButton("Reset", bar, made, new Vector3(-0.25f, -1.9f, 2.5f), size, ctrl.ClickResetBtn);
            SettingsButton("Brightness", bar, made, new Vector3(0.25f, -1.9f, 2.5f), size, ctrl.ClickBrightnessBtn);
            SettingsButton("Voice", bar, made, new Vector3(0.75f, -1.9f, 2.5f), size, ctrl.ClickVoiceBtn);
            return bar;
        }

        /// <summary>
        /// BrightnessPresenter: the panel (hidden) in the control bar's place with the 0..100 slider,
        /// one metre wide, and the sphere round the camera that darkens the view.
        /// </summary>
        static GameObject SettingsBrightness(GameObject bar, List<GameObject> made)
        {
            GameObject root = Obj("BrightnessPresenter", null, made, typeof(BrightnessPresenter));
            GameObject area = Obj("BrightnessArea", root, made, typeof(BrightnessArea));
            area.SetActive(false);
            GameObject sliderGo = Obj("Slider", area, made, typeof(Slider), typeof(SliderTeleportDrag), typeof(BoxCollider));
            sliderGo.transform.localPosition = new Vector3(0f, -1.9f, 2.5f);
            sliderGo.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            ((RectTransform)sliderGo.transform).sizeDelta = new Vector2(100f, 20f);
            sliderGo.GetComponent<BoxCollider>().size = new Vector3(100f, 20f, 0.01f);
            Slider slider = sliderGo.GetComponent<Slider>();
            slider.maxValue = 100f;
            BrightnessArea brightArea = area.GetComponent<BrightnessArea>();
            brightArea.m_Slider = slider;
            brightArea.mBright = area;
            Obj("BrightnessSphere", root, made, typeof(MeshRenderer), typeof(BrightnessSphere));

            BrightnessPresenter presenter = root.GetComponent<BrightnessPresenter>();
            presenter.mBrightArea = area;
            presenter.mSceneCtrl = bar;
            presenter.mSliderTeleportDrag = sliderGo.GetComponent<SliderTeleportDrag>();
            return root;
        }

        /// <summary>
        /// ResetPresenter turning the given roots: ResetArea (its collider round the camera, so the
        /// gaze never hits it), the hint canvas in front of the view with its button that starts the
        /// countdown, and the countdown (hidden) whose disc in front of the view takes the gaze
        /// while it runs, so the hint does not come back meanwhile.
        /// </summary>
        static void SettingsReset(GameObject[] world, List<GameObject> made)
        {
            GameObject root = Obj("ResetPresenter", null, made, typeof(ResetPresenter));
            GameObject areaGo = Obj("ResetArea", root, made, typeof(ResetArea), typeof(BoxCollider));
            GameObject tips = Obj("ResetTips", root, made);
            GameObject canvas = Obj("ResetAreaCanvas", tips, made, typeof(Canvas), typeof(Image), typeof(BtnColorCtrl), typeof(ResetAreaCanvas));
            canvas.SetActive(false);
            canvas.transform.localPosition = new Vector3(0f, 0f, 2.5f);
            ResetAreaCanvas hint = canvas.GetComponent<ResetAreaCanvas>();
            // The hint's button has no gaze control, so only the trigger starts the countdown.
            GameObject start = Obj("StartReset", canvas, made, typeof(Image), typeof(Button), typeof(BoxCollider));
            start.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.3f, 0.01f);
            start.GetComponent<Button>().onClick.AddListener(hint.StartReset);
            areaGo.GetComponent<ResetArea>().mResetAreaCanvas = hint;

            GameObject sphere = Obj("ResetSphere", root, made, typeof(ResetAngle));
            sphere.SetActive(false);
            GameObject disc = Obj("Countdown", sphere, made, typeof(Image), typeof(Teleport), typeof(BoxCollider));
            disc.transform.localPosition = new Vector3(0f, 0f, 2f);
            ((RectTransform)disc.transform).sizeDelta = new Vector2(0.5f, 0.5f);
            disc.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.01f);
            ResetAngle angle = sphere.GetComponent<ResetAngle>();
            angle.mResetSphere = sphere;
            angle.progress = disc.GetComponent<Image>();
            angle.number = Obj("Number", disc, made, typeof(Image)).GetComponent<Image>();
            angle.num = new Sprite[5];
            for (int i = 0; i < 5; i++)
            {
                angle.num[i] = Art("num" + (i + 1));
            }

            ResetPresenter presenter = root.GetComponent<ResetPresenter>();
            presenter.resetObject = world;
            presenter.resetSphere = sphere;
        }

        /// <summary>
        /// On the flat screen's scene, panels that follow the screen (ResetPos and its subclasses,
        /// set by the player when the screen's size or zoom changes): the screen's frame, whose
        /// height is the screen's; the controls' panel, tilted towards the viewer from its reference
        /// points; the tips, tilted with it; the floor, lowered under the bar.
        /// </summary>
        static void SettingsPlayer(Player player, List<GameObject> made)
        {
            if (!player.m_VideoManager)
            {
                return;
            }

            GameObject root = player.gameObject;
            GameObject frame = Obj("Frame", player.m_VideoManager.transform.parent.gameObject, made, typeof(Image), typeof(ResetPos));
            frame.transform.localPosition = new Vector3(0f, 0f, 0.01f);
            frame.transform.localScale = new Vector3(0.005f, 0.005f, 0.005f);
            frame.GetComponent<ResetPos>().mVideoManager = player.m_VideoManager;

            GameObject point = SettingsPoint("CPos", root, made, new Vector3(0f, -1.8f, 9f));
            ResetScenePos tilt = Obj("CtrlPanel", root, made, typeof(ResetScenePos)).GetComponent<ResetScenePos>();
            tilt.transform.localPosition = new Vector3(0f, -2.4f, 9f);
            tilt.mCPos = point;
            tilt.mPlayerCtrlDPos = SettingsPoint("PlayerCtrlDPos", root, made, new Vector3(0f, -2.8f, 9f));
            tilt.mSceneCtrlUPos = SettingsPoint("SceneCtrlUPos", root, made, new Vector3(0f, -3f, 9f));
            tilt.mSceneCtrlCPos = SettingsPoint("SceneCtrlCPos", root, made, new Vector3(0f, -3.2f, 9f));
            tilt.mSceneCtrlDPos = SettingsPoint("SceneCtrlDPos", root, made, new Vector3(0f, -3.4f, 9f));
            Obj("Tips", tilt.gameObject, made, typeof(ResetTipsPos));
            ResetEnvironPos floor = Obj("Floor", root, made, typeof(ResetEnvironPos)).GetComponent<ResetEnvironPos>();
            floor.mCPos = point;
            floor.mSceneCtrlDPos = tilt.mSceneCtrlDPos;
            floor.mOffset = 100f;
        }

        static GameObject SettingsPoint(string name, GameObject parent, List<GameObject> made, Vector3 position)
        {
            GameObject go = Obj(name, parent, made);
            go.transform.localPosition = position;
            return go;
        }

        /// <summary>
        /// The web scene's settings parts as WebExecutor names them: the re-centre area, and the
        /// distance panel (DistanceCtrl) that moves the flat page to 8, 10 or 12 and turns it off
        /// while open, opened by its button beside the page controls. The root the web view made
        /// for the distance panel becomes the panel.
        /// </summary>
        static void SettingsWeb(WebExecutor ext, GameObject resetArea, List<GameObject> made)
        {
            if (!ext.mReset || !ext.mReset.GetComponent<ResetArea>())
            {
                ext.mReset = resetArea;
            }
            if (ext.mDistanceArea && ext.mDistanceArea.GetComponent<DistanceArea>())
            {
                return;
            }

            GameObject root = Obj("DistanceCtrl", null, made, typeof(DistanceCtrl));
            DistanceCtrl ctrl = root.GetComponent<DistanceCtrl>();
            ctrl.m_AdjustDistance = new[] { ext.mWebPage };
            ctrl.m_DistanceArr = new[] { 8f, 10f, 12f };
            WebPresenter presenter = ext.GetComponentInParent<WebPresenter>();
            SettingsButton("Distance", root, made, new Vector3(1f, -1.2f, 2.99f), new Vector2(0.3f, 0.3f), presenter.HandleAdjustDistance);

            GameObject panel = ext.mDistanceArea;
            if (panel)
            {
                made.Remove(panel);
                panel.transform.SetParent(root.transform, false);
            }
            else
            {
                panel = Obj("DistanceArea", root, made);
            }
            panel.SetActive(false);
            panel.name = "DistanceArea";
            DisImageCtrl dots = panel.AddComponent<DisImageCtrl>();
            DistanceArea area = panel.AddComponent<DistanceArea>();
            area.m_DistanceCtrl = ctrl;
            area.m_DisImageCtr = dots;
            area.m_DisabledArr = new[] { ext.mWebPage.GetComponent<Teleport>() };
            dots.m_DotArr = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject dot = Obj("Dot" + i, panel, made, typeof(Image), typeof(Button), typeof(BoxCollider), typeof(BtnColorCtrl));
                dot.transform.localPosition = new Vector3(-0.4f + 0.4f * i, -0.5f, 2.5f);
                ((RectTransform)dot.transform).sizeDelta = new Vector2(0.2f, 0.2f);
                dot.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.01f);
                Obj("HoverBK", dot, made, typeof(Image));
                dot.AddComponent<BtnAnim2>();
                DisImageTeleport teleport = dot.AddComponent<DisImageTeleport>();
                teleport.m_DisImageCtrl = dots;
                teleport.m_index = i;
                dots.m_DotArr[i] = dot;
            }
            SettingsButton("Finish", panel, made, new Vector3(0f, -0.9f, 2.5f), new Vector2(0.4f, 0.3f), area.OnClickFinish);
            ext.mDistanceArea = panel;
        }

        /// <summary>
        /// "360PicScene": PicPresenter with the sky (CreateSkybox on the sphere's renderer, with the
        /// galleries the scene holds, their pictures blank placeholders), and the buttons Pre, Home
        /// and Next on a canvas that follows the view's yaw (FixedMenu, FixedMenuHelper), curved by
        /// VertexDisplacementSetting.
        /// </summary>
        static void SettingsPictures(List<GameObject> made)
        {
            GameObject root = Obj("PicPresenter", null, made, typeof(PicPresenter));
            GameObject sky = Obj("PicSky", root, made, typeof(MeshRenderer), typeof(CreateSkybox));
            sky.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "PicSky" };
            sky.GetComponent<CreateSkybox>().mGalleries = new[] { SettingsGallery("Scenery", 3), SettingsGallery("City", 2) };
            PicPresenter presenter = root.GetComponent<PicPresenter>();

            GameObject menu = Obj("PicCtrl", null, made, typeof(Canvas), typeof(FixedMenu), typeof(FixedMenuHelper));
            menu.transform.localPosition = new Vector3(0f, -1f, 2.5f);
            menu.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            GameObject buttons = Obj("Buttons", menu, made, typeof(Image), typeof(BtnColorCtrl));
            ((RectTransform)buttons.transform).sizeDelta = new Vector2(250f, 100f);
            FixedMenuHelper helper = menu.GetComponent<FixedMenuHelper>();
            helper.m_BtnCtrl = buttons;
            Vector2 size = new Vector2(60f, 60f);
            helper.m_BtnCtrlDisabled = new[]
            {
                SettingsButton("Pre", buttons, made, new Vector3(-75f, 0f, 0f), size, presenter.HandlePre),
                SettingsButton("Home", buttons, made, Vector3.zero, size, presenter.HandleReturnHome),
                SettingsButton("Next", buttons, made, new Vector3(75f, 0f, 0f), size, presenter.HandleNext),
            };
            foreach (GameObject b in helper.m_BtnCtrlDisabled)
            {
                b.AddComponent<BtnColorCtrl>();
            }

            GameObject vd = Obj("VertexDisplacement", null, made, typeof(VertexDisplacementSetting));
            vd.GetComponent<VertexDisplacementSetting>().SharedUIMaterial = new Material(Shader.Find("UI/VertexDisplacement")) { name = "VertexDisMat" };
        }

        static CreateSkybox.Gallery SettingsGallery(string name, int count)
        {
            CreateSkybox.Gallery gallery = new CreateSkybox.Gallery { name = name, pictures = new Texture[count] };
            for (int i = 0; i < count; i++)
            {
                gallery.pictures[i] = new Texture2D(1, 1) { name = name + "/" + (i + 1) };
            }
            return gallery;
        }

        /// <summary>A gaze button (BtnAnim) of the given size, rect and collider, whose click runs onClick.</summary>
        static GameObject SettingsButton(string name, GameObject parent, List<GameObject> made, Vector3 position, Vector2 size, UnityAction onClick)
        {
            GameObject go = Obj(name, parent, made, typeof(Image), typeof(Button), typeof(BoxCollider), typeof(BtnAnim));
            go.transform.localPosition = position;
            ((RectTransform)go.transform).sizeDelta = size;
            go.GetComponent<BoxCollider>().size = new Vector3(size.x, size.y, 0.01f);
            go.GetComponent<Button>().onClick.AddListener(onClick);
            return go;
        }
    }
}
