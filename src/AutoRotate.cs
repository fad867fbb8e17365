/*
 * Spins the assigned object each frame around one local Euler axis. The enum value picks the axis
 * and the sign. speed is the number of seconds one full turn takes. Each Update reads the object's
 * local Euler angles, shifts one component by an amount scaled to the frame time, and writes them
 * back.
 */
using UnityEngine;


//rotates an object automatically
public class AutoRotate : MonoBehaviour
{
    public enum ERotateDiretction
    {
        EXAntiClock,
        EXClock,
        EYAntiClock,
        EYClock,
        EZAntiClock,
        EZClock
    };

    public GameObject go = null;
    public ERotateDiretction direction = ERotateDiretction.EZAntiClock;
    [Range(0.1f, 100)]
    public float speed = 0.1f;

    /// <summary>
    /// Degrees in one full turn. With speed as seconds per turn, 360 / speed is degrees per second.
    /// </summary>
    private int pi2Angle = 360;

    // Use this for initialization
    void Start()
    {

    }

    //time is not same between platforms, delta-time can reduce error. pay attention
    // Update is called once per frame
    void Update()
    {
        if (null == go)
        {
            return;
        }

        // The inspector Range keeps values at 0.1 or above, but a script can still set zero or
        // less. Zero would divide by zero, and a negative value would reverse the spin.
        if (speed <= 0)
        {
            return;
        }

        // Example: speed 2 and a 0.02 s frame give 0.02 * 360 / 2 = 3.6 degrees this frame.
        Vector3 objectAngles = go.transform.localEulerAngles;
        //unit: angle;
        float delta = Time.deltaTime * pi2Angle / speed;

        if (direction == ERotateDiretction.EXClock)
        {
            objectAngles.x -= delta;
        }
        else if (direction == ERotateDiretction.EXAntiClock)
        {
            objectAngles.x += delta;
        }
        else if (direction == ERotateDiretction.EYAntiClock)
        {
            objectAngles.y -= delta;
        }
        else if (direction == ERotateDiretction.EYClock)
        {
            objectAngles.y += delta;
        }
        else if (direction == ERotateDiretction.EZAntiClock)
        {
            objectAngles.z += delta;
        }
        else
        {
            objectAngles.z -= delta;
        }

        go.transform.localEulerAngles = objectAngles;
    }
}
