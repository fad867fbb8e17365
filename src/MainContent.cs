/*
 * Keeps a row of child UI panels turned toward the camera and rotates this object so the panel the
 * camera faces swings round in front of it. The side edges of each panel are stored as horizontal
 * angles from this object's right axis. Every frame, the camera's horizontal forward is compared
 * with those angles to pick a stage, and a move to an adjacent stage starts a coroutine that lerps
 * this object's rotation. Start caches the camera and sizes the angle array, and the first OnGUI
 * does the first facing and angle pass. Stage checks stop while a rotation runs.
 */
using UnityEngine;

using System.Collections;


public class MainContent : MonoBehaviour
{
    public enum Stages
    {
        EnStage1,
        EnStage2,
        EnStage3,
        EnNone,
    }
    
    /// <summary>
    /// Panels in stage order: index 0 is EnStage1, 1 is EnStage2 and 2 is EnStage3, because
    /// StageTransfer indexes this array with the stage value.
    /// </summary>
    public RectTransform[] m_childTransform;
    public float m_rotateSpeed = 8.0f;

    Transform m_cameraTransform;
    Stages m_currentStage = Stages.EnNone;
    bool m_init;
    /// <summary>
    /// Two boundary angles per panel, in degrees from this object's right axis in the horizontal
    /// plane: the top-right corner at 2i and the bottom-left corner at 2i+1.
    /// </summary>
    float[] m_angles;
    int m_childTransCount;

    /// <summary>
    /// Set while the rotate coroutine runs. Update makes no stage decision until WaitForRotate
    /// clears it.
    /// </summary>
    bool m_inStageTransfer;

    // Use this for initialization
    void Start()
    {
        m_cameraTransform = VRPresenter.Instance.GetCurCamera().GetComponent<Transform>();

        m_childTransCount = m_childTransform.Length;

        m_angles = new float[m_childTransCount * 2];
    }

    // Update is called once per frame
    void Update()
    {
        if (m_init && !IsInStageTransfer())
        {
            Stages dst = CalcCameraInStage();
            if (dst != m_currentStage)
            {
                if (ShouldTransferStage(m_currentStage, dst))
                {
                    StageTransfer(m_currentStage, dst);
                }
                // The stage is recorded even when no transfer starts, so a jump across stages or
                // into EnNone becomes the new position without any rotation.
                m_currentStage = dst;
            }
        }
    }

    void OnGUI()
    {
        // Until this first OnGUI call sets m_init, Update does nothing.
        if (!m_init)
        {
            AllLookAtCamera();

            UpdateAngles();

            m_currentStage = CalcCameraInStage();

            m_init = true;
        }
    }

    void UpdateAngles()
    {
        int childIndex = 0;
        int i = 0;
        Vector3[] corners = new Vector3[4];
        foreach (RectTransform childTransform in m_childTransform)
        {
            childTransform.GetWorldCorners(corners);

            // Only the x and z of the right axis are used, so every angle is measured in the
            // horizontal plane.
            Vector2 selfRight = new Vector2(transform.right.x, transform.right.z);

            // top-right point
            m_angles[2 * childIndex] = CalcAngle(corners[2].x, corners[2].z, selfRight.x, selfRight.y);
            // bottom-left point
            m_angles[2 * childIndex + 1] = CalcAngle(corners[0].x, corners[0].z, selfRight.x, selfRight.y);

            childIndex++;
        }

        // Neighbouring panels share one boundary: the bottom-left of panel i and the top-right of
        // panel i+1 both become their average. With three panels, entries 1 and 2 are merged, and
        // so are entries 3 and 4. With no panels, childIndex becomes -1 and the loop does not run.
        --childIndex;
        for (; i < childIndex; ++i)
        {
            float half = (m_angles[i * 2 + 1] + m_angles[(i + 1) * 2]) / 2;
            m_angles[i * 2 + 1] = m_angles[(i + 1) * 2] = half;
        }
    }

    float CalcAngle(float x1, float y1, float x2, float y2)
    {
        Vector2 point1 = new Vector2(x1, y1);
        Vector2 point2 = new Vector2(x2, y2);

        // Vector2.Angle is unsigned and runs from 0 to 180 degrees, so this result does not show
        // which side of the right axis a point lies on.
        return Vector2.Angle(point1, point2);
    }

    Stages CalcCameraInStage()
    {
        Vector3 camera = new Vector3(m_cameraTransform.transform.forward.x,
            transform.right.y, m_cameraTransform.transform.forward.z);
        // The sign of the cross product's y tells which side of the right axis the camera's
        // horizontal forward lies on. The negative side is reported as EnNone, since CalcAngle
        // alone cannot tell the two sides apart.
        Vector3 cross = Vector3.Cross(camera, transform.right);
        if (cross.y < 0)
        {
            return Stages.EnNone;
        }

        float diff = CalcAngle(camera.x, camera.z, transform.right.x, transform.right.z);

        // index counts how many boundaries diff has reached, so the seven entries fit six
        // boundaries, that is, three panels. Example: with angles 30, 60, 60, 90, 90, 120 and diff
        // 75, the loop passes 30, 60 and 60, then stops at 90 with index 3, which gives EnStage2.
        Stages[] stages = new Stages[]
        {
            Stages.EnNone, Stages.EnStage1, Stages.EnStage1, Stages.EnStage2,
            Stages.EnStage2, Stages.EnStage3, Stages.EnNone
        };
        int index = 0;
        foreach (float angle in m_angles)
        {
            if (diff < angle)
            {
                break;
            }
            ++index;
        }

        return stages[index];
    }

    bool ShouldTransferStage(Stages src, Stages dst)
    {
        bool should = false;
        if (Stages.EnNone == dst || Stages.EnNone == src)
        {
            
        }
        else
        {
            if (src == dst)
            {
                return should;
            }
            // Only neighbouring stages trigger a rotation. EnStage1 to EnStage2 differs by 1 and
            // does. EnStage1 to EnStage3 differs by 2 and does not.
            if (System.Math.Abs(src - dst) == 1)
            {
                should = true;
            }
        }

        return should;
    }

    bool IsInStageTransfer()
    {
        return m_inStageTransfer;
    }

    void StageTransfer(Stages src, Stages dst)
    {
        // The stage value doubles as the panel index, so a stage with no panel is ignored; with
        // three panels, EnNone (3) stops here.
        if (dst < 0 || (int)dst >= m_childTransCount)
        {
            return;
        }

        m_inStageTransfer = true;

        Transform dstTransform = m_childTransform[(int)dst].transform;
        // Both vectors are flattened to the horizontal plane so the rotation stays about the
        // vertical.
        Vector3 dstFor = new Vector3(dstTransform.position.x, 0f, dstTransform.position.z);
        Vector3 selfFor = new Vector3(m_cameraTransform.forward.x, 0f, m_cameraTransform.forward.z);

        // This is the rotation that turns the panel's horizontal position vector, measured from
        // the world origin, onto the camera's horizontal forward. Applied after this object's own
        // rotation, it swings that panel round to where the camera faces.
        Quaternion delta = Quaternion.FromToRotation(dstFor, selfFor);
        
        Quaternion dstRotate = transform.rotation * delta;

        // The coroutine is started by its method name, so renaming WaitForRotate breaks this call
        // without a compile error.
        StartCoroutine("WaitForRotate", dstRotate);
    }

    void AllLookAtCamera()
    {
        foreach (var childTransform in m_childTransform)
        {
            childTransform.transform.LookAt(m_cameraTransform);
            // LookAt points forward at the camera. Negating it leaves each panel's forward
            // pointing away from the camera.
            childTransform.transform.forward = -childTransform.transform.forward;
        }
    }

    IEnumerator WaitForRotate(Quaternion _dstRotate)
    {
        // Facing and angles are recomputed only after the rotation ends, because both depend on
        // this object's final rotation. The flag is cleared last so that Update resumes on fresh
        // data.
        yield return RotateSelf(_dstRotate);

        AllLookAtCamera();

        UpdateAngles();

        m_currentStage = CalcCameraInStage();

        m_inStageTransfer = false;
    }

    IEnumerator RotateSelf(Quaternion _dstRotate)
    {
        // Each frame covers the fraction deltaTime * m_rotateSpeed of the remaining turn, for
        // example 0.016 * 8 = 0.128, so the motion slows as it closes in. Unity compares
        // quaternions approximately, which lets the loop end.
        while (transform.rotation != _dstRotate)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, _dstRotate, Time.deltaTime * m_rotateSpeed);

            yield return null;
        }
    }
}
