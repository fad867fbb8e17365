/*
 * A Teleport target whose gaze-enter and gaze-stay overrides both return false, with empty Start
 * and Update.
 */
using UnityEngine;

public class PanoramicMask : Teleport
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    //not clickable
    public override bool OnGazeEnter()
    {
        return false;
    }


    //not clickable
    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        return false;
    }
}
