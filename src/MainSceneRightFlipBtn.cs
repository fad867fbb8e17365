/*
 * A gaze-driven right flip button. Entering gaze starts a coroutine that waits one frame; if the
 * gaze is still on the button, it sends a RightButton press to MainSceneViewController. Leaving
 * gaze first cancels the wait.
 */
using UnityEngine;
using System.Collections;

public class MainSceneRightFlipBtn : Teleport {

    bool m_in = false;


    EContentListType mContenteListType;

    // Use this for initialization
    void Start()
    {
        // With cull set to true, the CanvasRenderer skips drawing this element's graphic.
        this.GetComponent<CanvasRenderer>().cull = true;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override bool OnGazeEnter()
    {
        m_in = true;
        // Starting the coroutine by its name string is what lets StopCoroutine("WaitFor") in
        // OnGazeExit cancel it.
        StartCoroutine("WaitFor");

        return false;
    }
    public override bool OnGazeStay(UnityEngine.Vector3 intersectionPosition)
    {
        return false;
    }
    public override void OnGazeExit()
    {
        m_in = false;
        StopCoroutine("WaitFor");
    }
    public IEnumerator WaitFor()
    {

        yield return (null);
        if (true == m_in)
        {
            MainSceneDataType.MainSceneButtonArgs args = new MainSceneDataType.MainSceneButtonArgs();

            args.buttonType = MainSceneDataType.EButtonType.RightButton;
            MainSceneViewController.Instance.IHandleButtonDown(args);
            // Clearing m_in after firing limits each gaze entry to a single press.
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
                
                break;
            case EContentListType.Web:
                
                break;

        }
    }
}
