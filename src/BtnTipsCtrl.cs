/*
 * Hides the tips object and shows the player control area when both are assigned, then reports the
 * tips click even if either is missing.
 */
using UnityEngine;

public class BtnTipsCtrl : MonoBehaviour {

	public GameObject m_BtnTips;
	public GameObject m_PlayerCtrlArea;

	void Start () {
	}
	
	void Update () {
	
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{

	}

    public void ShowPlayerCtrlArea()
    {
        if (m_BtnTips && m_PlayerCtrlArea)
        {
            m_BtnTips.SetActive(false);

            m_PlayerCtrlArea.SetActive(true);
        }

        ReportPlayerScene.ReportClickVedioTips();
    }
}
