/*
 * Gaze target for one distance dot. It reacts to gaze only while unselected, and a click selects
 * it and fires the event.
 */
using UnityEngine;

public class DisImageTeleport : Teleport 
{
	public DisImageCtrl m_DisImageCtrl;

	public int m_index = -1;

	public override bool OnGazeEnter()
	{
		return (m_index != m_DisImageCtrl.GetCurIndex());
	}

	public override bool OnGazeStay(Vector3 intersectionPosition)
	{
		return (m_index != m_DisImageCtrl.GetCurIndex());
	}
	
	public override void OnGazeExit()
	{
		
	}
	
	public override void Click()
	{
		m_DisImageCtrl.SetDistance(m_index, true);
	}
}
