/*
 * Sets the Animator's Hover bool on gaze enter and exit at speed 5; while disabled, enter and stay
 * report false and nothing animates.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnAnim : Teleport {
    Animator m_Animator;
    Image[] m_Image;

	// Use this for initialization
	void Start () {
        m_Animator = GetComponent<Animator>();
        m_Image = GetComponentsInChildren<Image>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override bool OnGazeEnter() {
        if (m_disabled) {
            return false ;
        }

        if (m_Animator) {
            m_Animator.speed = 5;
            m_Animator.SetBool("Hover", true);
        }
        return true;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition) {
        return !m_disabled;
    }

    public override void OnGazeExit() {
        // Exit is skipped while disabled, so a button disabled mid-hover keeps Hover set.
        if (m_disabled) {
            return;
        }

        if (m_Animator) {
            m_Animator.speed = 5;
            m_Animator.SetBool("Hover", false);
        }
    }
}
