using UnityEngine;

public class VideoNoneAni : Teleport {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override bool OnGazeEnter()
    {
        // Returning false on enter and stay makes this object react to gaze with no effect.
        return false;
    }
    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        return false;
    }
    
}
