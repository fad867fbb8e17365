/*
 * Left page button driven by gaze. Entering gaze starts a coroutine that waits one frame and then,
 * if gaze is still on the button, sends a LeftButton message to MainSceneViewController. Leaving
 * gaze clears the flag and stops the coroutine.
 */
using UnityEngine;
using System.Collections;

public class MainSceneLeftFlipBtn : Teleport {

   
    bool m_in = false;
    private EContentListType mContenteListType;
    // Use this for initialization
    void Start () {

        // Culling the CanvasRenderer keeps it from drawing this graphic.
        GetComponent<CanvasRenderer>().cull = true;
    }

    // Update is called once per frame
    void Update () {
	
	}

    public override bool OnGazeEnter()
    {
        m_in = true;
        // Started by name so that StopCoroutine("WaitFor") in OnGazeExit can cancel it.
        StartCoroutine("WaitFor");
        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        return false;
    }
    public override void OnGazeExit()
    {
        m_in = false;
        StopCoroutine("WaitFor");
    }

    public System.Collections.IEnumerator WaitFor()
    {
        // Wait for a frame so that the reticle can check for new EventSystems.
        yield return null;
        if (m_in)
        {
            MainSceneDataType.MainSceneButtonArgs args = new MainSceneDataType.MainSceneButtonArgs();
            args.buttonType = MainSceneDataType.EButtonType.LeftButton;
            MainSceneViewController.Instance.IHandleButtonDown(args);
            // Clearing the flag means one gaze enter sends at most one flip, even if gaze stays on
            // the button.
            m_in = !m_in;
        }
    }


    public void SetContentListType(EContentListType _type)
    {
        mContenteListType = _type;
        switch (mContenteListType)
        {
            case EContentListType.VideoVR:
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                }
                break;
            case EContentListType.Web:
                {
                }
                break;
        }
    }

}
