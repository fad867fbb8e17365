/*
 * Sizes a RectTransform's height from the video manager's vertical scale: height = scale.y /
 * 0.005, so a scale of 1 gives 200. NotifyReset finds every ResetPos, ResetScenePos and
 * ResetEnvironPos in the scene and calls Reset on each. With mTest set, the height is recomputed
 * every frame.
 */
using UnityEngine;

public class ResetPos : MonoBehaviour {
	public enum TYPE{
			TYPE_X = 0,
			TYPE_Y = 1,
			TYPE_Z = 2,
			TYPE_ALL = 3
	}
	public float mOffset = 0.0f;
	public GameObject mVideoManager;
	public GameObject mCPos;
	public bool mTest = false;
	void Update () {
		if(this.mTest)
		{
			this.Reset();
		}
	}

	public virtual void Reset()
	{
		float y = this.mVideoManager.transform.localScale.y;
		Vector2 v = this.GetComponent<RectTransform>().sizeDelta;
		// Only the height changes; the width of sizeDelta is kept.
		v.y = y / 0.005f;
		this.GetComponent<RectTransform>().sizeDelta = v;
	}

	static public void NotifyReset()
	{
		ResetPos[] resetObjs = FindObjectsOfType<ResetPos>();
		if (resetObjs != null) {
						foreach(ResetPos obj in resetObjs)
			{
				obj.Reset();
			}
		}

		ResetScenePos[] scenePosObjs = FindObjectsOfType<ResetScenePos> ();
		if (scenePosObjs != null) {
						foreach( ResetScenePos obj in scenePosObjs)
			{
				obj.Reset();
			}
		}

		ResetEnvironPos[] environPosObjs = FindObjectsOfType<ResetEnvironPos> ();
		if (environPosObjs != null) {
			foreach( ResetEnvironPos obj in environPosObjs)
			{
				obj.Reset();
			}
		}
	}
}
