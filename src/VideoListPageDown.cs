using UnityEngine;

public class VideoListPageDown : Teleport {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Only fires when someone is subscribed, so the report is skipped when no list listens.
    /// </summary>
    public event System.EventHandler eHandleClickPageDown;
    public override void HandleClick()
    {
        if (eHandleClickPageDown != null)
        {
            ReportMainScene.ReportVideoPageDown();
            System.EventArgs args = new System.EventArgs();
            eHandleClickPageDown(this, args);
        }
    }
}
