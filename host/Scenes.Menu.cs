using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// MainScene's menu: MainFrameEnviro, whose content prefab (the menu, tagged "Content") it
        /// instantiates once. The menu holds MainScenePresenter and the view controller, for each
        /// content type a carousel of four pages of tiles, the type buttons, the category tabs, the
        /// flip buttons, the search-result line and the detail panel. The camera looks along +z from
        /// the origin: the front pages stand 3 ahead, the others aside and behind, facing it, so
        /// their colliders do not hide one another.
        /// </summary>
        static partial void Menu(string scene, List<GameObject> made)
        {
            if (scene != "MainScene")
            {
                return;
            }

            // The prefab is active under an inactive holder: it never wakes, nothing finds it, and
            // its copy is active.
            GameObject holder = new GameObject("Prefabs");
            holder.SetActive(false);
            GameObject menu = Obj("MainMenu", holder, made, typeof(MainScenePresenter), typeof(MainSceneViewController), typeof(AsyncImageDownload));
            menu.tag = "Content";
            MainSceneViewController controller = menu.GetComponent<MainSceneViewController>();
            controller.touchInternetSquare = new Texture2D(1, 1) { name = "touchInternetSquare" };
            controller.touchInternetRectangle = new Texture2D(2, 1) { name = "touchInternetRectangle" };
            Texture init = new Texture2D(1, 1) { name = "initImage" };

            MainSceneTypeController types = Obj("Types", menu, made, typeof(MainSceneTypeController)).GetComponent<MainSceneTypeController>();
            types.mVideoTypeButton = TypeButton("VRType", types.gameObject, made, MainSceneDataType.EButtonType.VideoVRTypeButton, 0);
            types.m3DTypeButton = TypeButton("3DType", types.gameObject, made, MainSceneDataType.EButtonType.Video3DTypeButton, 1);
            types.mWebTypeButton = TypeButton("WebType", types.gameObject, made, MainSceneDataType.EButtonType.WebTypeButton, 2);
            types.mSearchTypeButton = TypeButton("SearchType", types.gameObject, made, MainSceneDataType.EButtonType.SearchTypeButton, 3);

            GameObject tags = Obj("Tags", menu, made);
            for (int i = 0; i < 5; i++)
            {
                MainSceneTagItem tag = Obj("Tag" + i, tags, made, typeof(MainSceneTagItem), typeof(BoxCollider)).GetComponent<MainSceneTagItem>();
                tag.transform.localPosition = new Vector3(-1.2f + 0.6f * i, 1.2f, 3f);
                Box(tag.gameObject, 0.5f, 0.2f);
                tag.mMyText = Obj("Text", tag.gameObject, made, typeof(Text)).GetComponent<Text>();
                tag.mImage = Obj("Hover", tag.gameObject, made, typeof(Image));
            }

            GameObject left = Obj("LeftFlip", menu, made, typeof(MainSceneLeftFlipBtn), typeof(CanvasRenderer), typeof(BoxCollider));
            left.transform.localPosition = new Vector3(-2.2f, 0f, 3f);
            Box(left, 0.3f, 1f);
            GameObject right = Obj("RightFlip", menu, made, typeof(MainSceneRightFlipBtn), typeof(CanvasRenderer), typeof(BoxCollider));
            right.transform.localPosition = new Vector3(2.2f, 0f, 3f);
            Box(right, 0.3f, 1f);

            // The line "全部N条结果" with the query in its input bar; a click searches the web.
            GameObject result = Obj("SearchResult", menu, made, typeof(MainSceneSearchResult), typeof(Button), typeof(BoxCollider));
            result.transform.localPosition = new Vector3(0f, -1.4f, 3f);
            Box(result, 1.5f, 0.2f);
            MainSceneSearchResult searchResult = result.GetComponent<MainSceneSearchResult>();
            searchResult.mSearchResultCount = Obj("Count", result, made, typeof(Text)).GetComponent<Text>();
            GameObject bar = Obj("InputBar", result, made, typeof(InputBar));
            Obj("Text", bar, made, typeof(Text));
            searchResult.mInputBar = bar.GetComponent<InputBar>();
            // The bar's voice button, beside the line: the gaze control that InputBar shows and hides.
            SettingsButton("Voice", bar, made, new Vector3(0.95f, 0f, 0f), new Vector2(0.2f, 0.2f), searchResult.mInputBar.OnVoiceClick);
            result.GetComponent<Button>().onClick.AddListener(searchResult.OnClick);

            GameObject detail = Obj("Detail", menu, made, typeof(MainSceneDetail));
            detail.SetActive(false);
            GameObject info = Obj("Info", detail, made, typeof(Detail), typeof(DetailFormat));
            DetailFormat format = info.GetComponent<DetailFormat>();
            format.m_Title = Obj("Title", info, made, typeof(Text)).GetComponent<Text>();
            format.m_Describe = Obj("Describe", info, made, typeof(Text)).GetComponent<Text>();
            format.m_Image = Obj("Image", info, made, typeof(RawImage)).GetComponent<RawImage>();

            // Start content index of the page in each rotation slot: slot 2 in front from 0, slot 3
            // on the right from the first page's size, slot 1 on the left and slot 0 behind before
            // the content.
            Carousel("VideoVR", EContentListType.VideoVR, 9, new[] { -18, -9, 0, 9 }, menu, init, made);
            Carousel("Video3D", EContentListType.Video3D, 8, new[] { -16, -8, 0, 8 }, menu, init, made);
            Carousel("Web", EContentListType.Web, 10, new[] { -20, -10, 0, 6 }, menu, init, made);
            Carousel("Search", EContentListType.Search, 8, new[] { -16, -8, 0, 8 }, menu, init, made);

            GameObject enviro = Obj("MainFrameEnviro", null, made, typeof(MainFrameEnviro));
            enviro.GetComponent<MainFrameEnviro>().content = menu;
        }

        static MainSceneTypeBtn TypeButton(string name, GameObject parent, List<GameObject> made, MainSceneDataType.EButtonType type, int column)
        {
            GameObject go = Obj(name, parent, made, typeof(MainSceneTypeBtn), typeof(BoxCollider));
            go.transform.localPosition = new Vector3(-0.9f + 0.6f * column, 1.6f, 3f);
            Box(go, 0.5f, 0.2f);
            MainSceneTypeBtn button = go.GetComponent<MainSceneTypeBtn>();
            button.mButtonType = type;
            // BtnAnim2 takes its second Image as the hover background.
            button.mFocusImage = Obj("Focus", go, made, typeof(Image)).GetComponent<Image>();
            Obj("HoverBK", go, made, typeof(Image));
            return button;
        }

        static readonly Vector3[] slotPositions = { new Vector3(0f, 0f, -3f), new Vector3(-6f, 0f, 0f), new Vector3(0f, 0f, 3f), new Vector3(6f, 0f, 0f) };

        static void Carousel(string name, EContentListType type, int tiles, int[] starts, GameObject menu, Texture init, List<GameObject> made)
        {
            GameObject carousel = Obj(name, menu, made);
            for (int slot = 0; slot < 4; slot++)
            {
                GameObject page = Obj("Page" + slot, carousel, made, typeof(MainSceneList), typeof(Canvas), typeof(GraphicRaycaster), typeof(Animator), typeof(MenuPageAnimation));
                Stand(page.transform, slot);
                MainSceneList list = page.GetComponent<MainSceneList>();
                list.mContentListType = type;
                list.mStartInAnimationRotationIndex = slot;
                list.mStartInContentIndex = starts[slot];
                list.mAnimator = page.GetComponent<Animator>();
                list.mItems = new MainSceneItem[tiles];
                // Not "Item": the site grid (WebListContent) finds its slots "Item0".. by name in
                // the whole scene, and the menu stays across scene loads.
                for (int i = 0; i < tiles; i++)
                {
                    list.mItems[i] = Tile("Tile" + i, page, i, init, made);
                }
            }
        }

        /// <summary>
        /// A tile: its picture ("Image", which MainSceneItem looks up by name), title and
        /// description, the background that takes the gaze, and the play and detail buttons in
        /// front of it.
        /// </summary>
        static MainSceneItem Tile(string name, GameObject page, int index, Texture init, List<GameObject> made)
        {
            GameObject go = Obj(name, page, made, typeof(MainSceneItem), typeof(Animator));
            go.transform.localPosition = new Vector3(-1.6f + 0.8f * (index % 5), 0.4f - 0.8f * (index / 5), 0f);
            MainSceneItem item = go.GetComponent<MainSceneItem>();
            item.index = index;
            item.mAnimator = go.GetComponent<Animator>();
            item.mImage = Obj("Image", go, made, typeof(RawImage)).GetComponent<RawImage>();
            item.mImage.texture = init;
            item.mName = Obj("Name", go, made, typeof(Text)).GetComponent<Text>();
            item.mDescription = Obj("Description", go, made, typeof(Text)).GetComponent<Text>();
            GameObject bk = Obj("Bk", go, made, typeof(MainSceneItemBkImage), typeof(BoxCollider));
            Box(bk, 0.7f, 0.7f);
            item.mBkImage = bk.GetComponent<MainSceneItemBkImage>();
            TileButton("Action", go, -0.2f, () => item.IHandleMessage(MainSceneItem.EItemChildrenMessageType.ItemActionButtonClick), item.HandleActionBtnIn, item.HandleActionBtnLeave, made);
            TileButton("DetailButton", go, 0.2f, item.HandleDetaiClick, item.HandleDetailBtnIn, item.HandleDetailBtnLeave, made);
            return item;
        }

        /// <summary>A tile's play or detail button: its click, and the gaze arriving and leaving, go to the tile.</summary>
        static void TileButton(string name, GameObject tile, float x, UnityAction click, UnityAction enter, UnityAction exit, List<GameObject> made)
        {
            GameObject go = Obj(name, tile, made, typeof(Button), typeof(Teleport), typeof(BoxCollider));
            go.transform.localPosition = new Vector3(x, -0.25f, -0.05f);
            Box(go, 0.15f, 0.15f);
            go.GetComponent<Button>().onClick.AddListener(click);
            PointerEntries(go, enter, exit);
        }

        /// <summary>A page in a rotation slot: slot 2 in front, 1 on the left, 3 on the right, 0 behind.</summary>
        internal static void Stand(Transform page, int slot)
        {
            page.localPosition = slotPositions[slot];
            page.localRotation = Quaternion.Euler(new Vector3(0f, 90f * (slot - 2), 0f));
        }

        static void Box(GameObject go, float width, float height)
        {
            go.GetComponent<BoxCollider>().size = new Vector3(width, height, 0.01f);
        }
    }

    /// <summary>
    /// The carousel animation that the scene plays on a menu page's Animator: a flip trigger takes
    /// the page to the rotation slot it names ("2and1left" from 2 to 1, "3and2right" from 2 to 3),
    /// "backToNull" to the slot that "loadState" holds.
    /// </summary>
    public class MenuPageAnimation : MonoBehaviour
    {
        int played;

        void LateUpdate()
        {
            Animator animator = GetComponent<Animator>();
            for (; played < animator.triggers.Count; played++)
            {
                string trigger = animator.triggers[played];
                int slot = trigger == "backToNull" ? animator.ints["loadState"] : trigger[trigger.EndsWith("left") ? 4 : 0] - '0';
                Scenes.Stand(transform, slot);
            }
        }
    }
}
