using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The voice views of every scene whose control bar has the voice button (SceneCtrl/Voice,
        /// Scenes.Settings.cs): VoicePresenter with, among its children (saved hidden, as
        /// VoicePresenter hides them at start), the voice window VoiceArea, the search area and the
        /// tips. The window is a canvas that listens while it is shown (VoiceBase) and shows the
        /// status and the recognised text (VoiceInputPresenter, which hides it again); the dark voice
        /// sphere lies inside it, so it goes with the window.
        /// </summary>
        static partial void Voice(string scene, List<GameObject> made)
        {
            if (scene != "MainScene" && scene != "IMax3DScene" && scene != "3603DScene" && scene != "360PicScene" && scene != "WebFlatScene")
            {
                return;
            }

            GameObject root = Obj("VoicePresenter", null, made, typeof(VoicePresenter));

            GameObject area = Obj("VoiceArea", root, made, typeof(Canvas), typeof(VoiceArea), typeof(VoiceBase), typeof(VoiceInputPresenter));
            area.SetActive(false);
            Obj("VoiceSphere", area, made, typeof(MeshRenderer), typeof(VoiceSphere));
            VoiceInputPresenter input = area.GetComponent<VoiceInputPresenter>();
            input.mVoiceCanvas = area.GetComponent<Canvas>();
            input.mStatusText = Obj("Status", area, made, typeof(Text)).GetComponent<Text>();
            input.mInputText = Obj("Input", area, made, typeof(Text)).GetComponent<Text>();

            Obj("VoiceSearchArea", root, made, typeof(VoiceSearchArea)).SetActive(false);
            Obj("VoiceTipsArea", root, made, typeof(VoiceTipsArea)).SetActive(false);
        }
    }
}
