using UnityEngine;

public class ReticleCtrl : MonoBehaviour {
	private Reticle m_Reticle;

	void Start () {
		InitReticle();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void InitReticle() {
		// Looked up once in Start. A Reticle created later is not found, and the calls below do
		// nothing while none was found.
		m_Reticle = FindObjectOfType<Reticle>();
	}

	/// <summary>
	/// 设置是否显示准星
	/// </summary>
	/// <param name="bShow">If set to <c>true</c> b show.</param>
	public void ShowReticle(bool bShow) {
		// Unity's bool check is also false for a destroyed Reticle.
		if (m_Reticle) {
			if (bShow) {
				m_Reticle.ShowReticle ();
			} else {
				m_Reticle.HideReticle ();
			}
		}
	}

	/// <summary>
	/// 点击
	/// </summary>
	public void Click() {
		if (m_Reticle) {
			m_Reticle.Click ();
		}
	}
}
