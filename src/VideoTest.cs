/*
 * Debug controls for moving two spheres and this object along their local axes. Each public Start
 * method schedules a private step method every 0.1 seconds after a 0.1-second delay, and its End
 * counterpart cancels that method by name. OnGUI shows the current positions with five decimals.
 */
using UnityEngine;

public class VideoTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    public GameObject mCamera;
    public GameObject mGo;
	// Update is called once per frame
	void Update () {

        if(!bSetCullingMask)
        {
            // Init returns true at once, so this runs on the first frame only.
            bSetCullingMask = Init();
        }
	}
    void OnGUI()
    {
        // Looked up by name on every GUI event; GameObject.Find only sees active objects, so a
        // hidden sphere drops its label.
        GameObject go = GameObject.Find("SphereLeft");
        if (go)
        {
            GUI.Label(new Rect(0, 0, 150, 20), "distance:" + go.transform.localPosition.x.ToString("f5"));

        }
        GUI.Label(new Rect(0, 20, 150, 20), "Z:" + transform.localPosition.z.ToString("f5"));
        if (mGo)
        {
            GUI.Label(new Rect(0, 40, 150, 20), "SphereZ:" + mGo.transform.localPosition.z.ToString("f5"));
        }
    }
    public bool bSetCullingMask;
    bool Init()
    {
        return true;
    }

    public void OnShpereIncreaseZStart()
    {
        // The string must match the method name; calling a Start twice adds a second repeat, and
        // CancelInvoke by name stops both.
        InvokeRepeating("SphereAddZ", 0.1f, 0.1f);
     
    }
    public void OnShpereIncreaseZEnd()
    {
        CancelInvoke("SphereAddZ");
        
    }
    public void OnShpereDecreaseZStart()
    {
        InvokeRepeating("SphereMinZ", 0.1f, 0.1f);
      
    }
    public void OnShpereDecreaseZEnd()
    {
        CancelInvoke("SphereMinZ");
    }

    public void OnIncreaseZStart()
    {
        InvokeRepeating("AddZ", 0.1f, 0.1f);

    }
    public void OnIncreaseZEnd()
    {
        CancelInvoke("AddZ");

    }
    public void OnDecreaseZStart()
    {
        InvokeRepeating("MinZ", 0.1f, 0.1f);

    }
    public void OnDecreaseZEnd()
    {
        CancelInvoke("MinZ");
    }
    public void OnIncreaseDistanceStart()
    {
        InvokeRepeating("Increase", 0.1f, 0.1f);

    }
    public void OnIncreaseDistanceEnd()
    {
        CancelInvoke("Increase");

    }
    public void OnDecreaseDistanceStart()
    {
        InvokeRepeating("Decrease", 0.1f, 0.1f);

    }
    public void OnDecreaseDistanceEnd()
    {
        CancelInvoke("Decrease");
    }
    /// <summary>
    /// Steps the spheres in opposite directions on x by 0.1 each call, so at 10 calls a second
    /// their x difference changes by 2 units per second.
    /// </summary>
    private void Increase()
    {
        GameObject goLeft = GameObject.Find("SphereLeft");
        GameObject goRight = GameObject.Find("SphereRight");

        if (goLeft)
        {
            Vector3 pos = goLeft.transform.localPosition;
            goLeft.transform.localPosition = new Vector3(pos.x+0.1f, pos.y, pos.z);
        }
        if (goRight)
        {
            Vector3 pos = goRight.transform.localPosition;
            goRight.transform.localPosition = new Vector3(pos.x - 0.1f, pos.y, pos.z);
        }

    }

    private void Decrease()
    {
        GameObject goLeft = GameObject.Find("SphereLeft");
        GameObject goRight = GameObject.Find("SphereRight");

        if (goLeft)
        {
            Vector3 pos = goLeft.transform.localPosition;
            goLeft.transform.localPosition = new Vector3(pos.x - 0.1f, pos.y, pos.z);
        }
        if (goRight)
        {
            Vector3 pos = goRight.transform.localPosition;
            goRight.transform.localPosition = new Vector3(pos.x + 0.1f, pos.y, pos.z);
        }
    }

    /// <summary>
    /// At 0.5 per call and 10 calls a second this moves the object 5 units per second along its
    /// local z.
    /// </summary>
    private void AddZ()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y, pos.z+0.5f);
    }

    private void MinZ()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y, pos.z-0.5f);
    }
    /// <summary>
    /// Does nothing while mGo is unassigned or destroyed.
    /// </summary>
    private void SphereAddZ()
    {
        if (mGo)
        {
            Vector3 pos = mGo.transform.localPosition;
            mGo.transform.localPosition = new Vector3(pos.x, pos.y, pos.z + 0.5f);
        }
    }
    private void SphereMinZ()
    {
        if (mGo)
        {
            Vector3 pos = mGo.transform.localPosition;
            mGo.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - 0.5f);
        }
    }

}
