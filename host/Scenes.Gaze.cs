using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Every scene is gazed at: the "EventSystem" with the gaze input module, and the reticle
        /// (under the camera, made in Common) with its look and ReticleCtrl on the camera. MainScene
        /// also holds the gaze controls that no other part places there: a BtnAnim button (its click
        /// plays the reticle's click), a BtnAnim2 button with its hover sprites, a round
        /// BtnNormalNotRender button with its own, and a scroll step button (UpDownBtn) with its
        /// scrollbar, on a canvas high in front (its centre 6 up, 4 ahead), above the menu.
        /// </summary>
        static partial void Gaze(string scene, List<GameObject> made)
        {
            Obj("EventSystem", null, made, typeof(EventSystem), typeof(PseudoGazeInputModule));

            GameObject cam = made.Find(g => g.name == "Main Camera");
            GameObject reticle = cam.transform.Find("Reticle").gameObject;
            reticle.AddComponent<MeshRenderer>();
            reticle.AddComponent<Animator>();
            reticle.AddComponent<PseudoReticle>();
            reticle.AddComponent<Reticle>();
            ReticleCtrl reticleCtrl = cam.AddComponent<ReticleCtrl>();

            if (scene != "MainScene")
            {
                return;
            }

            GameObject canvas = Obj("GazeCanvas", null, made, typeof(Canvas), typeof(GraphicRaycaster));
            canvas.transform.position = new Vector3(0f, 6f, 4f);
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(600f, 400f);

            // A BtnAnim button; its click plays the reticle's click.
            GameObject btn = Obj("GazeBtn", canvas, made, typeof(Image), typeof(Button), typeof(Animator), typeof(BtnAnim));
            Place(btn, new Vector2(-150f, 100f), new Vector2(100f, 50f), true);
            btn.GetComponent<Button>().onClick.AddListener(reticleCtrl.Click);

            // A BtnAnim2 button with its hover sprite and hover background.
            GameObject btn2 = Obj("GazeBtn2", canvas, made, typeof(Image), typeof(Button));
            Place(btn2, new Vector2(150f, 100f), new Vector2(100f, 50f), true);
            Obj("HoverBK", btn2, made, typeof(Image));
            BtnAnim2 anim2 = btn2.AddComponent<BtnAnim2>();
            anim2.m_spriteNormal = Art("normal");
            anim2.m_spriteHover = Art("hover");
            anim2.m_spriteHoverBK = Art("hoverBK");

            // A round BtnNormalNotRender button: hover while the gaze is within its radius, which its
            // normal sprite's width of 200 px makes 0.15.
            GameObject round = Obj("RoundBtn", canvas, made, typeof(Image), typeof(Button));
            Place(round, new Vector2(0f, -150f), new Vector2(50f, 50f), true);
            Obj("HoverBK", round, made, typeof(Image));
            BtnNormalNotRender roundBtn = round.AddComponent<BtnNormalNotRender>();
            roundBtn.m_circle = true;
            roundBtn.m_spriteNormal = Sprite.Create(new Texture2D(200, 200), new Rect(0, 0, 200, 200), new Vector2(0, 0));
            roundBtn.m_spriteNormal.name = "normal";
            roundBtn.m_spriteHover = Art("hover");
            roundBtn.m_spriteHoverBK = Art("hoverBK");

            // A scroll step button and its scrollbar.
            GameObject scrollbar = Obj("Scrollbar", canvas, made, typeof(Scrollbar));
            Place(scrollbar, new Vector2(250f, -150f), new Vector2(20f, 100f), false);
            GameObject up = Obj("ScrollUpBtn", canvas, made, typeof(Image));
            Place(up, new Vector2(-150f, -150f), new Vector2(60f, 40f), true);
            UpDownBtn upBtn = up.AddComponent<UpDownBtn>();
            upBtn.scrollBar_ = scrollbar;
        }

        /// <summary>Puts a control on the canvas at a position and size; a gazed one gets a box for the gaze ray.</summary>
        static void Place(GameObject go, Vector2 position, Vector2 size, bool gazed)
        {
            RectTransform rt = (RectTransform)go.transform;
            rt.localPosition = new Vector3(position.x, position.y, 0f);
            rt.sizeDelta = size;
            if (gazed)
            {
                go.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1f);
            }
        }
    }
}
