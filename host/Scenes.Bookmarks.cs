using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The bookmarks of "WebFlatScene": WebFavPresenter (woken first, as WebPresenter and
        /// FavScrollViewPresenter take its Instance when they wake); on SearchAndFavCanvas the
        /// favourite button in its two states (the page is, or is not, a bookmark), the button that
        /// opens the bookmark list and the tip; the bookmark canvas (hidden) in front of the page
        /// with its recycling scroll view of 50 pixel rows, five to a page, and its empty view;
        /// FavScrollViewPresenter on WebPresenter, sharing the page up and down buttons of the page.
        /// </summary>
        static partial void Bookmarks(string scene, List<GameObject> made)
        {
            if (scene != "WebFlatScene")
            {
                return;
            }

            GameObject fav = Obj("WebFavPresenter", null, made, typeof(WebFavPresenter));
            made.Remove(fav);
            made.Insert(0, fav);

            GameObject presenterGo = made.Find(g => g.name == "WebPresenter");
            WebPresenter presenter = presenterGo.GetComponent<WebPresenter>();
            WebExecutor ext = presenterGo.GetComponentInChildren<WebExecutor>(true);

            GameObject bar = presenter.m_SearchAndFavCanvas.gameObject;
            presenter.m_NotFavStatusBtnArea = WebButton("NotFav", bar, made, new Vector2(-100f, 0f), () => presenter.FavStatusSwitch());
            presenter.m_FavStatusBtnArea = WebButton("Fav", bar, made, new Vector2(-100f, 0f), () => presenter.FavStatusSwitch());
            WebButton("Bookmarks", bar, made, new Vector2(0f, 0f), presenter.HandleFavBtnClick);
            presenter.m_FavTipsArea = Obj("FavTips", bar, made, typeof(Image));
            presenter.m_FavTipsArea.transform.localPosition = new Vector3(0f, -100f, 0f);
            Obj("Text", presenter.m_FavTipsArea, made, typeof(Text));
            presenter.m_FavTipsArea.SetActive(false);

            GameObject canvas = Obj("BookmarkCanvas", null, made, typeof(Canvas), typeof(GraphicRaycaster));
            canvas.transform.localPosition = new Vector3(0f, 1f, 5f);
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            canvas.SetActive(false);
            presenter.m_BookmarkCanvas = canvas.GetComponent<Canvas>();

            GameObject view = Obj("FavScrollView", canvas, made, typeof(ScrollRect), typeof(ScrollViewController));
            ((RectTransform)view.transform).sizeDelta = new Vector2(600f, 250f);
            RectTransform content = FavRect("Content", view);
            Scrollbar scrollbar = Obj("Scrollbar", view, made, typeof(Scrollbar)).GetComponent<Scrollbar>();
            scrollbar.transform.localPosition = new Vector3(320f, 0f, 0f);
            ScrollRect scrollRect = view.GetComponent<ScrollRect>();
            scrollRect.content = content;
            scrollRect.verticalScrollbar = scrollbar;
            ScrollViewController controller = view.GetComponent<ScrollViewController>();
            controller.scrollView_ = view;
            controller.rowHeight_ = 50f;
            controller.verticalSB_ = scrollbar;
            controller.itemPrefab_ = FavRow(made);
            scrollRect.onValueChanged.AddListener(controller.OnValueChanged);
            GameObject noData = Obj("NoData", canvas, made, typeof(Text));
            noData.SetActive(false);

            FavScrollViewPresenter list = presenterGo.AddComponent<FavScrollViewPresenter>();
            list.scrollView_ = view;
            list.noDataView_ = noData;
            list.mPageUpBtnArea = ext.mPageUpBtnArea;
            list.mPageDownBtnArea = ext.mPageDownBtnArea;
        }

        static RectTransform FavRect(string name, GameObject parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return (RectTransform)go.transform;
        }

        /// <summary>
        /// The row prefab, active under an inactive holder that nothing finds: its title, icon, the
        /// background that takes the gaze and the go button, both of which open its bookmark.
        /// </summary>
        static GameObject FavRow(List<GameObject> made)
        {
            GameObject holder = new GameObject("FavPrefabs");
            holder.SetActive(false);
            GameObject row = FavRect("FavItem", holder).gameObject;
            FavItem item = row.AddComponent<FavItem>();
            item.text_ = Obj("Title", row, made, typeof(Text)).GetComponent<Text>();
            item.image_ = Obj("Icon", row, made, typeof(Image)).GetComponent<Image>();
            item.image_.transform.localPosition = new Vector3(-270f, 0f, 0f);

            GameObject background = Obj("Background", row, made, typeof(Image), typeof(Button), typeof(BoxCollider), typeof(FavBackgroundBtn));
            ((RectTransform)background.transform).sizeDelta = new Vector2(600f, 50f);
            background.GetComponent<BoxCollider>().size = new Vector3(600f, 50f, 1f);
            background.GetComponent<Button>().onClick.AddListener(item.GoVisitUrl);

            GameObject go = Obj("Go", row, made, typeof(Image), typeof(Button), typeof(BoxCollider));
            go.transform.localPosition = new Vector3(250f, 0f, -1f);
            ((RectTransform)go.transform).sizeDelta = new Vector2(80f, 40f);
            go.GetComponent<BoxCollider>().size = new Vector3(80f, 40f, 1f);
            Obj("HoverBK", go, made, typeof(Image));
            GoButtonBackgroundController goController = go.AddComponent<GoButtonBackgroundController>();
            goController.itemBackground_ = background;
            goController.interactBtn_ = go;
            go.GetComponent<Button>().onClick.AddListener(item.GoVisitUrl);
            background.GetComponent<FavBackgroundBtn>().goButton_ = go;
            return row;
        }
    }
}
