/*
 * Builds MainScene's grids of videos, panoramas and sites and its test panels, returning at once
 * for any other scene. Grids places the root "Grids" 30 below the origin and fills it with three
 * lists. Each list is moved to z = -10 and gets page buttons and a fixed number of cards, with one
 * box each. Extras then builds a second root, "Extras", sixteen further down at the same depth,
 * holding the calibration, voice, rotation and slider scripts. Objects are created with Obj,
 * positioned with At and made gazeable with Hit, usually nested in one expression.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The paged grids of MainScene (videos, panoramas, sites) under the root "Grids", low behind
    /// the camera, clear of the menu, and the calibration and debug scripts under the root "Extras"
    /// below them. Every control stands in the plane z = -10, so the gaze at one passes no other.
    /// </summary>
    public static partial class Scenes
    {
        static partial void Grids(string scene, List<GameObject> made)
        {
            if (scene != "MainScene")
            {
                return;
            }
            // The root lies at local (0, -30); the lists inside it sit at y 0, 5 and -5, so their
            // world heights are -30, -25 and -35.
            GameObject grids = At(Obj("Grids", null, made), 0, -30);
            VideoGrid(grids, made);
            PanoramicGrid(grids, made);
            SiteGrid(grids, made);
            Extras(made);
        }

        /// <summary>
        /// Returns the same object so that calls nest, as in Hit(At(Obj(...), x, y)); z defaults to
        /// 0, i.e. the parent's plane.
        /// </summary>
        static GameObject At(GameObject go, float x, float y, float z = 0f)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>A control the gaze can hit: a box of the given size around it.</summary>
        static GameObject Hit(GameObject go, float size)
        {
            // The box is square with a fixed depth of 0.1, so only its width and height follow the
            // size.
            go.AddComponent<BoxCollider>().size = new Vector3(size, size, 0.1f);
            return go;
        }

        /// <summary>The text lines of a video card as VideoListItem and PanoramicListItem find them.</summary>
        static void CardInfo(GameObject card, List<GameObject> made)
        {
            Obj("BkImage", card, made, typeof(Image));
            // MaskImage hangs off the card and VideoInfo off MaskImage; the five text lines go
            // under VideoInfo.
            GameObject info = Obj("VideoInfo", Obj("MaskImage", card, made), made);
            foreach (string line in new[] { "name", "score", "detail0", "detail1", "detail2" })
            {
                Obj(line, info, made, typeof(Text));
            }
        }

        // Eight cards in two rows of four, page buttons at the sides.
        static void VideoGrid(GameObject grids, List<GameObject> made)
        {
            GameObject list = At(Obj("VideoList", grids, made, typeof(VideoList)), 0, 0, -10);
            VideoList videoList = list.GetComponent<VideoList>();
            Hit(At(Obj("PageUp", list, made, typeof(VideoListPageUp)), -5, 0), 1f);
            Hit(At(Obj("PageDown", list, made, typeof(VideoListPageDown)), 5, 0), 1f);
            // The count comes from the array VideoList already holds, so it must be allocated
            // before this runs. Columns are i % 4 and rows i / 4: for i = 5, x = -3 + 2 = -1 and y
            // = 1 - 2 = -1. With a pitch of 2, 1.6-wide boxes leave a gap of 0.4 between cards.
            for (int i = 0; i < videoList.mSubItems.Length; i++)
            {
                GameObject card = Hit(At(Obj("Video" + i, list, made, typeof(VideoListItem), typeof(Animator)), -3 + 2 * (i % 4), 1 - 2 * (i / 4)), 1.6f);
                CardInfo(card, made);
                // The action button sits 0.2 in front of its card and below its centre, with a
                // smaller 0.4 box.
                Hit(At(Obj("ActBtn", card, made, typeof(VideoListActionBtn)), 0, -0.5f, 0.2f), 0.4f);
                // The card is written back into the same slot of the list's array.
                videoList.mSubItems[i] = card;
            }
        }

        // Six cards in two rows of three, above the videos.
        static void PanoramicGrid(GameObject grids, List<GameObject> made)
        {
            GameObject list = At(Obj("PanoramicList", grids, made, typeof(PanoramicList)), 0, 5, -10);
            PanoramicList panoramicList = list.GetComponent<PanoramicList>();
            Hit(At(Obj("PageUp", list, made, typeof(PanoramicListPageUp)), -4, 0), 1f);
            Hit(At(Obj("PageDown", list, made, typeof(PanoramicListPageDown)), 4, 0), 1f);
            for (int i = 0; i < panoramicList.mSubItems.Length; i++)
            {
                // Three columns at x = -2, 0, 2; for i = 4, x = -2 + 2 = 0 and y = -1.
                GameObject card = Hit(At(Obj("Pano" + i, list, made, typeof(PanoramicListItem), typeof(Animator)), -2 + 2 * (i % 3), 1 - 2 * (i / 3)), 1.6f);
                CardInfo(card, made);
                // Panorama cards carry one more text line, "title" under "videoTitle", besides the
                // lines that CardInfo adds.
                Obj("title", Obj("videoTitle", card, made), made, typeof(Text));
                Hit(At(Obj("ActBtn", card, made, typeof(PanoramicListActionBtn)), 0, -0.5f, 0.2f), 0.4f);
                panoramicList.mSubItems[i] = card;
            }
        }

        // The sites in four columns and three rows, "Item0" to "Item11" as WebListContent names
        // them, below the videos.
        static void SiteGrid(GameObject grids, List<GameObject> made)
        {
            GameObject list = At(Obj("WebList", grids, made, typeof(WebListContent)), 0, -5, -10);
            // Both buttons share one script; only the left one has mPageUp set, so the right one
            // keeps the field's default.
            Hit(At(Obj("PageUp", list, made, typeof(WebListTurnPageController)), -5, -1), 1f).GetComponent<WebListTurnPageController>().mPageUp = true;
            Hit(At(Obj("PageDown", list, made, typeof(WebListTurnPageController)), 5, -1), 1f);
            for (int i = 0; i < 12; i++)
            {
                // Twelve sites in three rows: i = 11 gives x = -3 + 2 * 3 = 3 and y = 1 - 2 * 2 =
                // -3.
                Hit(At(Obj("Item" + i, list, made, typeof(Image), typeof(WebListItem)), -3 + 2 * (i % 4), 1 - 2 * (i / 4)), 1.6f);
            }
        }

        static void Extras(List<GameObject> made)
        {
            // Extras is its own root, not a child of Grids; it sits 16 below the grids at the same
            // depth of -10.
            GameObject extras = At(Obj("Extras", null, made), 0, -46, -10);
            Obj("FpsInfo", extras, made, typeof(FpsInfo));
            Obj("SkyMesh", extras, made, typeof(test)).GetComponent<test>().segments = 4;
            Obj("VoiceCtrlInfo", extras, made, typeof(VoiceCtrlInfo));

            RotateInfo rotate = Obj("RotateInfo", extras, made, typeof(RotateInfo)).GetComponent<RotateInfo>();
            rotate.camera = made.First(g => g.name == "Main Camera").transform;
            // Ten sprites named "0" to "9", indexed by their digit.
            Sprite[] digits = Enumerable.Range(0, 10).Select(d => Art(d.ToString())).ToArray();
            rotate.zero = digits[0]; rotate.one = digits[1]; rotate.two = digits[2]; rotate.three = digits[3]; rotate.four = digits[4];
            rotate.five = digits[5]; rotate.six = digits[6]; rotate.seven = digits[7]; rotate.eight = digits[8]; rotate.nine = digits[9];
            // The six digit Images are children of the RotateInfo object.
            rotate.hh = Obj("hh", rotate.gameObject, made, typeof(Image)).GetComponent<Image>();
            rotate.ht = Obj("ht", rotate.gameObject, made, typeof(Image)).GetComponent<Image>();
            rotate.hu = Obj("hu", rotate.gameObject, made, typeof(Image)).GetComponent<Image>();
            rotate.tt = Obj("tt", rotate.gameObject, made, typeof(Image)).GetComponent<Image>();
            rotate.tu = Obj("tu", rotate.gameObject, made, typeof(Image)).GetComponent<Image>();
            rotate.uu = Obj("uu", rotate.gameObject, made, typeof(Image)).GetComponent<Image>();

            // The voice test panel: two labels and a gaze button for each of its calls.
            VoiceBridge bridge = At(Obj("VoiceBridge", extras, made, typeof(VoiceBridge)), 0, 4).GetComponent<VoiceBridge>();
            bridge.stat = Obj("stat", bridge.gameObject, made, typeof(Text)).GetComponent<Text>();
            bridge.disp = Obj("disp", bridge.gameObject, made, typeof(Text)).GetComponent<Text>();
            // calls and names are paired by index; the loop runs over calls.Length and indexes
            // names with it, so both arrays must keep the same length and order.
            UnityEngine.Events.UnityAction[] calls = { bridge.ClickButton, bridge.ClickRecycle, bridge.ClickSave, bridge.ClickConfirm, bridge.ClickPlay, bridge.ClickEng, bridge.ClickDefult, bridge.ClickQuit };
            string[] names = { "Listen", "Cycle", "Save", "Confirm", "Play", "English", "Default", "Quit" };
            for (int i = 0; i < calls.Length; i++)
            {
                // Eight buttons, one unit wide, at x = -7, -5, ..., 7, each running its paired
                // call on click.
                Hit(At(Obj(names[i], bridge.gameObject, made, typeof(Button), typeof(BtnAnim)), -7 + 2 * i, 0), 1f).GetComponent<Button>().onClick.AddListener(calls[i]);
            }

            // The calibration panel: the picture it sizes, its labels and its gaze buttons.
            TestCtrl ctrl = At(Obj("TestPanel", extras, made, typeof(TestCtrl)), 0, 2).GetComponent<TestCtrl>();
            GameObject picture = Obj("Picture", ctrl.gameObject, made, typeof(Image), typeof(TestLoadPic));
            ctrl.mObjScreen = picture;
            // The picture and its script point back to the panel, so the two are linked both ways.
            picture.GetComponent<TestLoadPic>().mTestCtrl = ctrl;
            picture.GetComponent<TestLoadPic>().mTitleBK = Obj("TitleBK", ctrl.gameObject, made);
            // The panel gets a one-element text array holding just "Sample".
            ctrl.mObjTxt = new[] { Obj("Sample", ctrl.gameObject, made, typeof(Text)).GetComponent<Text>() };
            ctrl.mTxtScreenDistabce = Obj("Distance", ctrl.gameObject, made, typeof(Text)).GetComponent<Text>();
            ctrl.mTxtScreenSize = Obj("Size", ctrl.gameObject, made, typeof(Text)).GetComponent<Text>();
            ctrl.mTxtSize = Obj("FontSize", ctrl.gameObject, made, typeof(Text)).GetComponent<Text>();
            TestBtn.TESTTYPE[] types = { TestBtn.TESTTYPE.TEST_ZOOM, TestBtn.TESTTYPE.TEST_Z, TestBtn.TESTTYPE.TEST_FONTSIZE, TestBtn.TESTTYPE.TEST_IMAGESIZE };
            for (int i = 0; i < types.Length; i++)
            {
                // Each button is named after its enum value and placed at x = -3, -1, 1, 3 in type
                // order.
                TestBtn btn = Hit(At(Obj(types[i].ToString(), ctrl.gameObject, made, typeof(TestBtn)), -3 + 2 * i, 0), 1f).GetComponent<TestBtn>();
                btn.mTestType = types[i];
                // All four buttons use the same X10 setting.
                btn.mTestXType = TestBtn.TESTXTYPE.TEST_X10;
            }

            // The stereo test: the object VideoTest moves itself, the sphere it names and the two
            // eye spheres it finds by name.
            VideoTest videoTest = At(Obj("VideoTest", extras, made, typeof(VideoTest)), 0, -2).GetComponent<VideoTest>();
            videoTest.mGo = Obj("Sphere", videoTest.gameObject, made);
            Obj("SphereLeft", videoTest.gameObject, made);
            Obj("SphereRight", videoTest.gameObject, made);

            SetSliderValueController setter = At(Obj("SliderSetter", extras, made, typeof(SetSliderValueController)), 0, -4).GetComponent<SetSliderValueController>();
            setter.input_ = Obj("ValueInput", setter.gameObject, made, typeof(InputField)).GetComponent<InputField>();
            setter.slider_ = Obj("ValueSlider", setter.gameObject, made, typeof(Slider)).GetComponent<Slider>();
            // The "Set" button sits 2 to the right inside the setter and calls SetSliderValue,
            // which works on the input and slider assigned above.
            Hit(At(Obj("Set", setter.gameObject, made, typeof(Button), typeof(BtnAnim)), 2, 0), 1f).GetComponent<Button>().onClick.AddListener(setter.SetSliderValue);
        }
    }
}
