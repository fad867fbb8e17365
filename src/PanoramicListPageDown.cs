/*
 * A gaze-clickable page-down button. A click is reported and raised as eHandleClickPageDown, but
 * only when a handler is subscribed; otherwise nothing is reported either.
 */
using System;

using UnityEngine;

public class PanoramicListPageDown : Teleport
{
    public event EventHandler eHandleClickPageDown;  

    private void Start()
    {
    }

    private void Update()
    {
    }

    public override void HandleClick()
    {
        if (null != eHandleClickPageDown)
        {
            ReportMainScene.ReportPanoPageDown();

            EventArgs args = new EventArgs();
            eHandleClickPageDown(this, args);
        }
        else
        {
        }        
    }
}
