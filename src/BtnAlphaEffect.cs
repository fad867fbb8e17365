/*
 * Fades this object's UI Image in two phases. First, alpha falls linearly from fully opaque to
 * mMinALpha over mStartDura seconds. After that, alpha follows how closely the camera's gaze
 * points at this object. Start caches the camera and Image and takes the gaze distance at that
 * moment as mMaxDist, the distance at which gaze-mode alpha bottoms out. Update runs the timed
 * fade until mCurrDura reaches mStartDura, then switches to the gaze mode for good, and that mode
 * recomputes only on frames where the camera's euler rotation has changed.
 */
#region Using Directives
using System;
using UnityEngine;
using UnityEngine.UI;

#endregion // Using Directives

public class BtnAlphaEffect : MonoBehaviour
{
    /// <summary>
    /// Chooses both the plane the distance is measured in (X with Z, or Y with Z) and which side of
    /// the axis counts as negative in CalculateNormalizeDistance.
    /// </summary>
    public WebItemAlphaDirec mForward = WebItemAlphaDirec.X_FORWARD;
    public float mMinALpha = 0.2f;
    public float mStartDura = 3.0f;

    private GameObject	mCamera;

#region private member variable
    private Image  mImage;
    private Vector3 mLastRotation;
    private float mMaxDist;

    private float mCurrDura;
    private bool mbStart;
#endregion // private member variable

#region override methods
    // Use this for initialization
    void Start()
    {
        mCamera = VRPresenter.Instance.GetCurCamera();
        mImage = GetComponent<Image>();

        // Later gaze distances are clamped to this startup value and divided by it, so the
        // starting view sets the fade range.
        mMaxDist = CalculateNormalizeDistance();
        mbStart = true;
        mCurrDura = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (mbStart)
        {
            UpdateItemAlphaAtStart();
        }
        else
        {
            UpdateItemAlphaWithReticle();
        }
    }
#endregion // override methods

#region private method
    private bool UpdateItemAlphaAtStart()
    {
        bool bRet = false;
        
        // Once the duration has elapsed, the flag flips and Update moves to the gaze mode from the
        // next frame on.
        if(mCurrDura >= mStartDura)
        {
            mbStart = false;
            return bRet;
        }

        if (!mImage)
            return bRet;

        // Example with mMinALpha 0.2 and mStartDura 3: at 0 s alpha is 0.2 + 1 * 0.8 = 1.0, at 1.5
        // s it is 0.2 + 0.5 * 0.8 = 0.6, and near 3 s it approaches 0.2.
        float alpha = mMinALpha + (mStartDura - mCurrDura) / mStartDura * (1.0f - mMinALpha);

        mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, alpha);
        // Time is added after the colour is set, so the first frame shows full opacity.
        mCurrDura += Time.deltaTime; 
        
				return 	bRet;
    }
		
    private bool UpdateItemAlphaWithReticle(  )
    {
        bool bRet = false;

        if (!mCamera)
            return bRet;

        if (!mImage)
        {
            Debug.LogError("WebViewRefresh::UpdateItemAlphaWithReticle mImage is invalid");
            return bRet;
        }

        // Only the rotation is compared, so camera or object movement alone does not refresh
        // alpha.
        Vector3 currRotation =	mCamera.transform.rotation.eulerAngles;
				
				
        // check whether current camara rotation changed or not
        if(currRotation == mLastRotation)
            return bRet;

        // calculate the distance between current gaze vector and the vector from 
        // current picture position to the camera position
        float dist = CalculateNormalizeDistance();
		// Negative distances, meaning the gaze is on the opposite side of the axis, clamp to 0 and
		// give full opacity. Example: dist 0.5 with mMaxDist 1 gives 0.2 + 0.5 * 0.8 = 0.6.
		dist = dist < 0.0f ? 0.0f : dist;
        dist = dist > mMaxDist ? mMaxDist : dist;
        float alpha = mMinALpha + (1.0f - dist / mMaxDist) * (1.0f - mMinALpha);          
        mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, alpha);

        // update last modified rotation
        mLastRotation = currRotation;
        
        bRet = true;
        
        return bRet;
    }

    // calculate the distance between vector from current camera to picture and current gaze vector
    private float CalculateNormalizeDistance()
    {
        // Returned unchanged when there is no camera; 2 is the largest possible length of a
        // difference of two unit vectors.
        float normalDist = 2.0f;

        if (!mCamera)
            return normalDist;
        
        Quaternion camRotation = mCamera.transform.rotation;
        Vector3 camPos = mCamera.transform.position;
        Vector3 mPos = transform.position;
        
        Vector3 v1 = (mPos - camPos).normalized;
        Vector3 v2 = (camRotation * Vector3.forward).normalized;

        // Difference of the unit direction to this object and the unit gaze direction; it is zero
        // when the camera looks straight at the object.
        Vector3 v = v1 - v2;

        if (mForward == WebItemAlphaDirec.X_FORWARD || mForward == WebItemAlphaDirec.X_BACKWARD)
        {
            // Length measured in the X-Z plane only, so vertical offset is ignored for the X
            // directions.
            normalDist = Mathf.Sqrt(Mathf.Pow(v.x, 2) + Mathf.Pow(v.z, 2));
            
            Vector3 forward = new Vector3(1.0f, 0.0f, 0.0f);
            v.Normalize();
            float dot = Vector3.Dot(forward, v);

            // The sign comes from whether v leans along +X; for X_BACKWARD the test is reversed.
            // Negative results are clamped to zero by the gaze mode.
            if ((mForward == WebItemAlphaDirec.X_FORWARD && dot < 0.0f) ||
                (mForward == WebItemAlphaDirec.X_BACKWARD && dot > 0.0f))
                normalDist *=-1.0f;

        }
        else
        {
            // For the Y directions the length is measured in the Y-Z plane and the sign is tested
            // against +Y.
            normalDist = Mathf.Sqrt(Mathf.Pow(v.y, 2) + Mathf.Pow(v.z, 2));
            
            Vector3 forward = new Vector3(0.0f, 1.0f, 0.0f);
            v.Normalize();
            float dot = Vector3.Dot(forward, v);
            
            if ((mForward == WebItemAlphaDirec.Y_FORWARD && dot < 0.0f) ||
                (mForward == WebItemAlphaDirec.Y_BACKWARD && dot > 0.0f))
                normalDist *=-1.0f;
        }

        return normalDist;
    }
#endregion // private method
}
