using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds each scene's objects when it loads, as the scene files would hold them: only the
    /// GameObjects, components, names, tags and inspector references that the scripts look up or
    /// that a job needs, no art. Roots are built inactive and activated once their fields are set.
    /// </summary>
    public static partial class Scenes
    {
        public static void Build(string scene)
        {
            List<GameObject> made = new List<GameObject>();
            switch (scene)
            {
                case "MainScene":
                    Obj("Helloworld", null, made, typeof(Helloworld));
                    break;
            }
            Common(made);
            Gaze(scene, made);
            Menu(scene, made);
            Voice(scene, made);
            Settings(scene, made);
            // The web scene's parts and the player wire the control bar that Settings builds.
            Player(scene, made);
            Web(scene, made);
            Bookmarks(scene, made);
            SettingsLinks(scene, made);
            Grids(scene, made);
            foreach (GameObject g in made) g.SetActive(true);
        }

        // Each part of the app adds its objects to the scenes that hold it, in host/Scenes.*.cs.
        static partial void Gaze(string scene, List<GameObject> made);
        static partial void Menu(string scene, List<GameObject> made);
        static partial void Player(string scene, List<GameObject> made);
        static partial void Web(string scene, List<GameObject> made);
        static partial void Bookmarks(string scene, List<GameObject> made);
        static partial void Voice(string scene, List<GameObject> made);
        static partial void Settings(string scene, List<GameObject> made);
        static partial void SettingsLinks(string scene, List<GameObject> made);
        static partial void Grids(string scene, List<GameObject> made);

        /// <summary>A new inactive root, or a child of parent.</summary>
        internal static GameObject Obj(string name, GameObject parent, List<GameObject> made, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
                made.Add(go);
            }
            else
            {
                go.transform.SetParent(parent.transform, false);
            }
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>The scene's EventTrigger entries on a control: enter runs as the gaze arrives, exit as it leaves.</summary>
        internal static void PointerEntries(GameObject go, UnityAction enter, UnityAction exit)
        {
            EventTrigger trigger = go.AddComponent<EventTrigger>();
            EventTrigger.Entry arrive = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            arrive.callback.AddListener(data => enter());
            EventTrigger.Entry leave = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
            leave.callback.AddListener(data => exit());
            trigger.triggers.Add(arrive);
            trigger.triggers.Add(leave);
        }

        internal static Sprite Art(string name)
        {
            Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0));
            s.name = name;
            return s;
        }

        /// <summary>The objects every scene holds: camera, fade image, reticle and status bar.</summary>
        static void Common(List<GameObject> made)
        {
            GameObject cam = Obj("Main Camera", null, made, typeof(Camera));
            cam.tag = "MainCamera";

            GameObject canvas = Obj("FadeCanvas", null, made, typeof(Canvas));
            GameObject fade = Obj("FadeImage", canvas, made, typeof(Image), typeof(BtnColorCtrl));
            fade.tag = "FadeImage";

            GameObject reticle = Obj("Reticle", cam, made);
            reticle.tag = "Reticle";

            GameObject bar = Obj("StatusBar", null, made, typeof(PlanePresenter));
            NetworkSignal net = Obj("Network", bar, made, typeof(Image), typeof(NetworkSignal)).GetComponent<NetworkSignal>();
            net.noSignal = Art("noSignal");
            net.hasSignal = Art("hasSignal");
            net.hasWifi = Art("hasWifi");
            BatteryStatus battery = Obj("Battery", bar, made, typeof(Image), typeof(BatteryStatus)).GetComponent<BatteryStatus>();
            battery.green = Art("green");
            battery.red = Art("red");
        }
    }
}
