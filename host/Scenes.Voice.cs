using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// MainScene's voice views: VoicePresenter with, among its children (saved hidden, as
        /// VoicePresenter hides them at start), the voice window VoiceArea, the search area and the
        /// tips. The window is a canvas that listens while it is shown (VoiceBase) and shows the
        /// status and the recognised text (VoiceInputPresenter, which hides it again); the dark voice
        /// sphere lies inside it, so it goes with the window. The voice button is the control bar's
        /// (SceneCtrl/Voice, Scenes.Settings.cs).
        /// </summary>
        static partial void Voice(string scene, List<GameObject> made)
        {
            if (scene != "MainScene")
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
