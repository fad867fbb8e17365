/*
 * Hover callback interface; deriving from IEventSystemHandler lets ExecuteEvents deliver it to
 * components.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public interface IPseudoVRPointerHoverHandler : IEventSystemHandler
{
	// Handles pointer hover events.
	void OnGvrPointerHover(PointerEventData eventData);
}
