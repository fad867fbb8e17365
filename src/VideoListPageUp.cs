using UnityEngine;

public class VideoListPageUp : Teleport {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public event System.EventHandler eHandleClickPageUp;
    public override void HandleClick()
    {
        if (eHandleClickPageUp != null)
        {
            ReportMainScene.ReportVideoPageUp();
            System.EventArgs args = new System.EventArgs();
            eHandleClickPageUp(this, args);
        }
    }
}
