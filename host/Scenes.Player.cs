using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static readonly string[] playerEyeModes = { "NORMAL_2D", "NORMAL_3D_LR", "NORMAL_3D_TB", "FULL_2D", "FULL_3D_LR", "FULL_3D_TB" };

        /// <summary>
        /// The video scenes: "Player" holds MediaPlayerCtrl, Player, PlayerPresenter and the detail
        /// picture's download. "IMax3DScene" shows the video on a flat screen ("VideoManager", 10 m
        /// ahead), zoomed together with its controls by their parent "Zoom";
        /// "3603DScene" on a sphere round the viewer ("VideoSphere") with a gaze area where the
        /// screen would be. The screen or gaze area (VideoTeleport) shows the controls while the gaze
        /// is just under the picture, where the controls' canvas "PlayCtrlCanvas" lies (y -2.4, z 9);
        /// they fade with the scene's control bar ("SceneCtrl", from Settings). The controls: play /
        /// pause, zoom (flat screen only), the stereo mode and quality popup menus, the volume button
        /// with its slider (VolumeAreaTeleport), the seek slider and the time; the name above the
        /// picture, the buffering image and the two network alerts in front of it, the not-Wi-Fi one
        /// with its yes and no buttons.
        /// </summary>
        static partial void Player(string scene, List<GameObject> made)
        {
            bool flat = scene == "IMax3DScene";
            if (!flat && scene != "3603DScene")
            {
                return;
            }

            GameObject root = Obj("Player", null, made, typeof(MediaPlayerCtrl), typeof(AsyncImageDownload));
            Player player = root.AddComponent<Player>();
            root.AddComponent<PlayerPresenter>();
            player.m_Module = flat ? ReportPlayerScene.MODULE.MODULE_VIDEO : ReportPlayerScene.MODULE.MODULE_360VIDEO;
            player.m_MediaPlayer = root.GetComponent<MediaPlayerCtrl>();
            player.m_SpritePlay = Art("play");
            player.m_SpritePause = Art("pause");
            player.m_SpriteX1 = Art("x1");
            player.m_SpriteX2 = Art("x2");
            player.m_SpriteX3 = Art("x3");

            // The picture: a screen (sized by the player; zoomed with its controls) or a sphere.
            GameObject picture;
            GameObject gazeArea;
            GameObject holder = root;
            if (flat)
            {
                holder = Obj("Zoom", root, made);
                holder.transform.localPosition = new Vector3(0f, 0f, 10f);
                picture = Obj("VideoManager", holder, made, typeof(MeshRenderer), typeof(ChangeShader));
                gazeArea = picture;
                player.m_Player = holder;
                player.m_VideoManager = picture;
            }
            else
            {
                picture = Obj("VideoSphere", root, made, typeof(MeshRenderer), typeof(ChangeShader));
                picture.transform.localScale = new Vector3(50f, 50f, 50f);
                gazeArea = Obj("VideoArea", root, made);
                gazeArea.transform.localPosition = new Vector3(0f, 0f, 10f);
            }
            player.m_ChangeShader = new[] { picture.GetComponent<ChangeShader>() };
            // Taller than the picture, so the gaze just under it still lands here.
            gazeArea.transform.localScale = new Vector3(6.4f, 3.6f, 1f);
            gazeArea.AddComponent<BoxCollider>().size = new Vector3(1f, 1.6f, 0.01f);
            GameObject detail = Obj("DetailImage", root, made, typeof(MeshRenderer));
            detail.SetActive(false);
            player.m_DetailImage = detail;

            GameObject canvas = Obj("PlayCtrlCanvas", holder, made, typeof(Canvas), typeof(GraphicRaycaster));
            canvas.transform.position = new Vector3(0f, -2.4f, 9f);
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

            GameObject videoName = Obj("VideoName", canvas, made, typeof(Text), typeof(BtnColorCtrl));
            Place(videoName, new Vector2(0f, 600f), new Vector2(600f, 60f), false);
            player.m_NameText = videoName.GetComponent<Text>();
            GameObject buffering = Obj("BufferingImage", canvas, made, typeof(Image), typeof(Animator), typeof(BufferingImage));
            Place(buffering, new Vector2(0f, 240f), new Vector2(60f, 60f), false);
            buffering.SetActive(false);
            player.m_BufferingImage = buffering;
            player.m_OfflineAlertArea = PlayerAlert("OfflineAlertArea", typeof(OfflineAlertArea), canvas, made);
            player.m_OfflineAlertArea.GetComponent<OfflineAlertArea>().m_Module = player.m_Module;
            player.m_NotWifiAlertArea = PlayerAlert("NotWifiAlertArea", typeof(NotWifiAlertArea), canvas, made);
            NotWifiAlertArea notWifi = player.m_NotWifiAlertArea.GetComponent<NotWifiAlertArea>();
            notWifi.m_Module = player.m_Module;
            PlayerButton("Yes", player.m_NotWifiAlertArea, made, new Vector2(-100f, -50f), notWifi.OnClickYes);
            PlayerButton("No", player.m_NotWifiAlertArea, made, new Vector2(100f, -50f), notWifi.OnClickNo);

            GameObject area = Obj("PlayCtrlArea", canvas, made, typeof(BtnColorCtrl));
            player.m_PlayStatusBtnArea = PlayerButton("PlayBtn", area, made, new Vector2(-300f, 0f), () => player.StatusSwitch());
            if (flat)
            {
                player.m_PlayZoomBtnArea = PlayerButton("ZoomBtn", area, made, new Vector2(-200f, 0f), () => player.PlayerZoom(true));
            }

            string[] eyeNames = new string[playerEyeModes.Length];
            UnityAction[] eyeClicks = new UnityAction[playerEyeModes.Length];
            for (int i = 0; i < playerEyeModes.Length; i++)
            {
                string mode = playerEyeModes[i];
                eyeNames[i] = "Eye_" + mode;
                eyeClicks[i] = () => player.SelectShader(mode);
            }
            player.m_EyePopupMenu = PlayerPopup("EyeMenu", area, made, new Vector2(-100f, 0f), canvas, eyeNames, eyeClicks, player.EyePopupMenuShow);
            player.m_FtPopupMenu = PlayerPopup("FtMenu", area, made, new Vector2(100f, 0f), canvas,
                new[] { "Ft_LOW", "Ft_HIGH" }, new UnityAction[] { player.OnClickFt1, player.OnClickFt2 }, player.FtPopupMenuShow);

            // The volume button and, above it, its slider share one gaze area; the button opens the
            // slider and shows the current volume on it.
            GameObject volumeArea = Obj("VolumeArea", area, made, typeof(VolumeAreaTeleport));
            volumeArea.transform.localPosition = new Vector3(300f, 50f, 0f);
            volumeArea.AddComponent<BoxCollider>().size = new Vector3(200f, 200f, 1f);
            GameObject volumeBk = Obj("VolumeBtnBK", volumeArea, made, typeof(Animator));
            GameObject volumeBtn = Obj("VolumeBtn", volumeBk, made, typeof(Image), typeof(Button));
            Place(volumeBtn, new Vector2(0f, -50f), new Vector2(60f, 60f), false);
            GameObject volumeSliderBk = Obj("VolumeSliderBK", volumeArea, made, typeof(BtnColorCtrl));
            GameObject volumeSlider = Obj("VolumeSlider", volumeSliderBk, made, typeof(Slider));
            Place(volumeSlider, new Vector2(0f, 50f), new Vector2(160f, 20f), false);
            player.m_SliderVolume = volumeSlider.GetComponent<Slider>();
            player.m_SliderVolume.maxValue = 100f;
            VolumeAreaTeleport volume = volumeArea.GetComponent<VolumeAreaTeleport>();
            volume.m_VolumeBtn = volumeBtn;
            volume.m_Slider = volumeSlider;
            volumeBtn.GetComponent<Button>().onClick.AddListener(volume.ShowVolume);
            volumeBtn.GetComponent<Button>().onClick.AddListener(player.VolumePopupMenuShow);

            GameObject seek = Obj("SeekSlider", area, made, typeof(Slider), typeof(TeleportDrag));
            Place(seek, new Vector2(0f, -80f), new Vector2(600f, 20f), true);
            player.m_Slider = seek.GetComponent<Slider>();
            player.m_Slider.maxValue = 100f;
            GameObject time = Obj("TimeText", area, made, typeof(Text));
            Place(time, new Vector2(400f, -80f), new Vector2(160f, 30f), false);
            player.m_TimeText = time.GetComponent<Text>();

            VideoTeleport teleport = gazeArea.AddComponent<VideoTeleport>();
            teleport.m_playCtrlArea = area;
            teleport.m_videoName = videoName;
            GameObject bar = made.Find(g => g.name == "SceneCtrl");
            if (bar)
            {
                bar.AddComponent<BtnColorCtrl>();
                teleport.m_SceneCtrlCanvas = bar;
            }
            teleport.m_ReticleCtrl = made.Find(g => g.name == "Main Camera").GetComponent<ReticleCtrl>();
        }

        /// <summary>A BtnAnim2 button (with its hover background) whose click runs onClick.</summary>
        static GameObject PlayerButton(string name, GameObject parent, List<GameObject> made, Vector2 position, UnityAction onClick)
        {
            GameObject go = Obj(name, parent, made, typeof(Image), typeof(Button));
            Place(go, position, new Vector2(60f, 60f), true);
            Obj("HoverBK", go, made, typeof(Image));
            Obj("Text", go, made, typeof(Text));
            go.AddComponent<BtnAnim2>();
            go.GetComponent<Button>().onClick.AddListener(onClick);
            return go;
        }

        /// <summary>
        /// A PopupMenu: its button opens it, and it stays open while the gaze is on PopupBK (from the
        /// button up) or PopupArea (above the button, holding one button per item).
        /// </summary>
        static GameObject PlayerPopup(string name, GameObject parent, List<GameObject> made, Vector2 position, GameObject canvas, string[] items, UnityAction[] clicks, UnityAction onShow)
        {
            GameObject popup = Obj(name, parent, made);
            popup.transform.localPosition = new Vector3(position.x, position.y, 0f);
            PopupMenu menu = popup.AddComponent<PopupMenu>();
            float height = items.Length * 50f + 20f;
            GameObject bk = Obj("PopupBK", popup, made, typeof(Image));
            Place(bk, new Vector2(0f, (height + 40f) / 2f), new Vector2(140f, height + 120f), false);
            bk.SetActive(false);
            GameObject popupArea = Obj("PopupArea", popup, made, typeof(Image), typeof(BtnColorCtrl));
            Place(popupArea, new Vector2(0f, 50f + height / 2f), new Vector2(120f, height), false);
            popupArea.SetActive(false);
            GameObject[] buttons = new GameObject[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                buttons[i] = PlayerButton(items[i], popupArea, made, new Vector2(0f, (items.Length - 1) * 25f - i * 50f), clicks[i]);
                ((RectTransform)buttons[i].transform).sizeDelta = new Vector2(100f, 40f);
                buttons[i].GetComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
            }
            GameObject btn = PlayerButton(name.Replace("Menu", "Btn"), popup, made, new Vector2(0f, 0f), () => menu.ShowPopupArea());
            menu.m_PopupBk = bk;
            menu.m_PopupArea = popupArea;
            menu.m_Canvas = canvas.GetComponent<Canvas>();
            menu.m_BtnArea = btn;
            menu.m_BtnArray = buttons;
            menu.m_EventShowPopupArea.AddListener(onShow);
            return popup;
        }

        /// <summary>A network alert in front of the picture, hidden until the player shows it.</summary>
        static GameObject PlayerAlert(string name, System.Type type, GameObject canvas, List<GameObject> made)
        {
            GameObject go = Obj(name, canvas, made, typeof(Image), typeof(BtnColorCtrl), type);
            Place(go, new Vector2(0f, 240f), new Vector2(400f, 200f), false);
            go.SetActive(false);
            return go;
        }
    }
}
