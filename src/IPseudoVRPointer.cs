using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// GetMaxPointerDistance and GetPointerTransform define the raycast whose hits drive the enter,
/// hover and exit calls.
/// </summary>
public interface IPseudoVRPointer{
	
	
	// Called when the input module is enabled.
	void OnInputModuleEnabled();
	
	// Called when the input module is disabled.
	void OnInputModuleDisabled();
	
	// Called when a raycast based on the pose passed into ProcessInput below hits a new
	// object. If the pointer hits a new object, both OnPointerExit for the previously hit
	// object and OnPointerEnter for the new one will be called. If the pointer exits
	// without hitting a new object, OnPointerExit will be called, but OnPointerEnter will
	// not be.
	void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition,
	                    Ray intersectionRay, bool isInteractive);
	
	// Called every frame that a raycast hits a new object. Will only be called if an object
	// is also hit on the line from the head to the pointer, or the line from the pointer to
	// head, if no object was hit from the head.
	void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition,
	                    Ray intersectionRay, bool isInteractive);
	
	// Called when there are no hits on a particular frame, or the object that was hit is no
	// longer in the Gaze pipeline.
	void OnPointerExit(GameObject targetObject);
	
	// Called when click should occur.
	void OnPointerClickDown();
	
	/// <summary>
	/// Counterpart of OnPointerClickDown.
	/// </summary>
	void OnPointerClickUp();
	
	// Returns the maximum distance to check for gaze and collisions.
	float GetMaxPointerDistance();
	
	// Returns the transform to use for gaze/touch input raycasts. This transform will be used
	// to determine where the pointer should be drawn as well.
	Transform GetPointerTransform();
	
	// Called when GvrPointerGraphicRaycaster needs to do a raycast to check if the pointer is
	// over any UI to determine the radius of the pointer cursor. See the pointer class comments
	// for more about this.
	void GetPointerRadius(out float innerRadius, out float outerRadius);
}
