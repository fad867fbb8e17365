/*
 * Highlights one dot in a row of distance choices and dims the rest. It can also notify listeners
 * of the chosen index, and it records that index.
 */
using UnityEngine;
using UnityEngine.Events;

public class DisImageCtrl : MonoBehaviour 
{

	public GameObject[] m_DotArr;

	public UnityAction<int> m_EventClickDistance;

	private int m_index = -1;

	private Color m_colorNormal = Color.white;
	private Color m_colorLight = new Color(0.11f, 0.85f, 0.68f, 1f);

	public void SetSelected(int index)
	{
		SetDistance(index, true);
	}
	
	/// <summary>
	/// Each dot needs a BtnColorCtrl and a BtnAnim2. The chosen dot is lit and disabled. An index
	/// outside the array, such as -1, leaves every dot normal. With bEvent false, only the visuals
	/// change.
	/// </summary>
	public void SetDistance(int index, bool bEvent = true)
	{
		for (int i = 0; i < m_DotArr.Length; ++i)
		{
			m_DotArr[i].GetComponent<BtnColorCtrl>().SetAllColor((i == index)? m_colorLight : m_colorNormal);
			m_DotArr[i].GetComponent<BtnAnim2>().disabled((i == index)? true : false);
		}
		if (bEvent && m_EventClickDistance != null)
		{
			m_EventClickDistance.Invoke(index);
		}
		m_index = index;
	}

	public int GetCurIndex()
	{
		return m_index;
	}
}
