/*
 * A gaze-clickable page-up button. A click is reported and raised as eHandleClickPageUp, but only
 * when a handler is subscribed; otherwise nothing is reported either.
 */
using System;

using UnityEngine;

public class PanoramicListPageUp : Teleport
{
    public event EventHandler eHandleClickPageUp;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public override void HandleClick()
    {
        if (null != eHandleClickPageUp)
        {
            ReportMainScene.ReportPanoPageUp();

            EventArgs args = new EventArgs();
            eHandleClickPageUp(this, args);
        }
        else
        {

        }
    }
}
