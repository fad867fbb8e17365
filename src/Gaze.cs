using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// For extending gaze functionality

// Add this script to any object to perform actions when gazed upon.
public interface IGvrGazeResponder
{
   // Called when the user is looking on a GameObject with this script,
   // as determined by the GazeInputModule.
   void OnGazeEnter();
   
   // Called when the user stops looking on the GameObject, after OnGazeEnter
   // was already called.
   void OnGazeExit();
   
   // Called when the trigger (i.e. Cardboard button) was used while looking at the
   // GameObject. This may or may not be called on the same frame as OnGazeExit.
   void OnGazeTrigger();
}

/// <summary>
/// Unlike IGvrGazeResponder, the enter, exit and stay calls return a bool. The overrides in
/// UpDownBtn always return false.
/// </summary>
public interface IPseudoVRGazeResponder
{
   bool OnGazeEnter();

   bool OnGazeExit();

   // Called every frame while the gaze stays on the GameObject.
   bool OnGazeStay(Vector3 intersectionPosition);

   void OnGazeTrigger();
}
