/*
 * Shows a recording animation and scales a level bar. Starting caches an Animator from this object
 * or its children, then shows mRecAni and sets bRun; stopping undoes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoiceAniControl : MonoBehaviour {

    public GameObject mVoiceRec;
    public GameObject mRecAni;
    public GameObject mVoice;
    Animator mRecAnimator;
    Image mVoiceImage;

	public void StartVoiceRecAnimation () 
    {
        mRecAnimator = GetComponentInChildren<Animator>();
        if (mRecAnimator == null)
        {
	        return;
        }

        if (mRecAni == null)
	        return;
        mRecAni.SetActive(true);
        mRecAnimator.SetBool("bRun", true);
	}

    public void StopVoiceRecAnimation()
    {
        // Only StartVoiceRecAnimation assigns the animator, so a stop before any start does
        // nothing.
        if (mRecAnimator == null)
        {
            return;
        }

        if (mRecAni == null)
            return;

        mRecAni.SetActive(false);
        mRecAnimator.SetBool("bRun", false);
    }

    public void SetVoiceVolumn(float volumn)
    {
        if (mVoiceRec == null)
            return;
        Vector3 vec = mVoiceRec.transform.localScale;
        vec.y = volumn;
        mVoiceRec.transform.localScale = vec;
    }
}
