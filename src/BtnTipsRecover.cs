/*
 * Restores the button-tips object and hides the player control area two seconds after the gaze
 * leaves this object and its children, unless the gaze comes back first. If the object is disabled
 * before the delay ends, the pending flag makes OnEnable do the restore instead.
 */
using UnityEngine;
using System.Collections;

public class BtnTipsRecover : Teleport 
{
	private GameObject m_BtnTips;
	private GameObject m_PlayerCtrlArea;
	private GameObject m_ControlBtnArea;
	private Transform m_objTrans;

	/// <summary>
	/// True from a gaze exit until the delayed restore runs or the gaze re-enters.
	/// </summary>
	private bool m_recoverPending;

	void Start () 
	{
		m_BtnTips = GameObject.Find("ControlBtnArea").GetComponent<BtnTipsCtrl>().m_BtnTips;
		m_PlayerCtrlArea = GameObject.Find("PlayerCtrlArea");
		m_ControlBtnArea = GameObject.Find("ControlBtnArea");
		m_objTrans = gameObject.transform;
	}

	void Update () 
	{

	}

	void OnEnable()
	{
		if (m_recoverPending)
		{
			if (m_BtnTips && m_PlayerCtrlArea){
				m_BtnTips.SetActive(true);
				m_PlayerCtrlArea.SetActive(false);
			}
			m_recoverPending = false;
		}
	}

	void OnDisable()
	{
	}

	public override bool OnGazeEnter()
	{
		StopCoroutine("Delay");
		m_recoverPending = false;
		return true;
	}
	
	public override void OnGazeExit()
	{
		bool isChildObj = false;
		GameObject obj =  PseudoGazeInputModule.GetCurrentGazeGameObject();
		if(obj)
		{
			isChildObj = IsChildObj(m_objTrans, obj.transform);
		}
		StopCoroutine("Delay");
		// Moving the gaze onto a child of this object does not count as leaving.
		if (isChildObj == false)
		{
			// Started by name so that StopCoroutine("Delay") can cancel it.
			StartCoroutine("Delay",2);
			m_recoverPending = true;
		}
	}
	
	IEnumerator Delay(int delay)
	{
		yield return new WaitForSeconds(delay);
		if (m_BtnTips && m_PlayerCtrlArea){
			m_BtnTips.SetActive(true);
			m_PlayerCtrlArea.SetActive(false);
		}
		m_recoverPending = false;
	}

	public bool IsChildObj(Transform parent, Transform child)
	{
		if (null == parent || null == child)
		{
			return false;
		}
		
		Transform childParent = child;
		// The child itself counts, so IsChildObj(t, t) returns true.
		do
		{
			// 寻找双亲中的parent
			if (childParent == parent)
			{
				return true;
			}
			childParent = childParent.parent;
		}while(childParent != null);
		return false;
	}
}
