/*
 * Shows mHover while the pointer is over this object and hides it otherwise, starting hidden.
 */
using UnityEngine;

public class HoverImage : MonoBehaviour {
	public GameObject mHover;

	void Start () 
	{
		SetNormal();
    }

	public void OnPointerEnter()
	{
		SetHover();
	}

	public void OnPointerExit()
	{
		SetNormal();
	}

	void SetNormal()
	{
		if (mHover != null)
		{
			mHover.SetActive(false);
		}
	}

	void SetHover()
	{
		if (mHover != null)
		{
			mHover.SetActive(true);
		}
	}
}
