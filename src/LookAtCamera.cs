/*
 * Tilts an object about its local x axis so its back faces the current camera, keeping yaw and
 * roll at zero.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        Reset();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void Reset()
    {
        Vector3 direction = VRPresenter.Instance.GetCurCamera().transform.position - transform.position;

        Quaternion q = Quaternion.FromToRotation(-transform.forward, direction);
        Vector3 euler = q.eulerAngles;

        // Unity reports Euler angles from 0 to 360, so only a pitch of exactly zero leaves the
        // rotation unchanged.
        if (euler.x > 0)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(euler.x, 0, 0));
        }
    }

    public static void NotifyReset()
    {
        //调用它们的Reset()
        Object[] objs = Resources.FindObjectsOfTypeAll(typeof(LookAtCamera));
        foreach(Object o in objs)
        {
            LookAtCamera comp = (LookAtCamera)o;
            comp.Reset();
        }
    }
}
