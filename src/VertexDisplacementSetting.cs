/*
 * Scene-wide singleton that attaches VertexDisplacementCanvas to every active Canvas and
 * VertexDisplacementPrimitive to each Graphic beneath them, then marks those Graphics dirty so
 * their meshes are rebuilt. Start runs the full scan once. Changing Enable rescans at once, while
 * a material or quad-size change only raises mSetDirty, which the next Update turns into a redirty
 * of the canvases recorded by the last scan. Canvases created after a scan are not covered until
 * RebuildAll runs again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VertexDisplacementSetting : MonoBehaviour
{
	[SerializeField]
	Material mSharedUIMaterial;
	[SerializeField]
	bool mEnable = true;
	[SerializeField]
	float mVertexQuadX = 50f;
	[SerializeField]
	float mVertexQuadY = 50f;

	/// <summary>
	/// Material seen by the last Update; comparing against it catches changes made to the
	/// serialized field directly, such as in the Inspector, which skip the setter.
	/// </summary>
	Material mOldMaterial = null;
	List<GameObject> mCanvasList = new List<GameObject>();
	bool mSetDirty = false;

	// 暴露给用户的全局对象
	static VertexDisplacementSetting sInstance = null;
	/// <summary>
	/// 全局对象，如果不存在该构件，为空
	/// </summary>
	public static VertexDisplacementSetting Instance { get { return sInstance; } }

	/// <summary>
	/// 开启才会显示
	/// </summary>
	public bool Enable
	{
		get { return mEnable; }
		set
		{
			if (mEnable != value)
			{
				mEnable = value;
				// RebuildAll below already redirties every Graphic, so a pending flag would only
				// repeat that work next frame.
				mSetDirty = false;
				RebuildAll();
			}
		}
	}

	public Material SharedUIMaterial
	{
		get { return mSharedUIMaterial; }
		set
		{
			if (mSharedUIMaterial != value)
			{
				mSharedUIMaterial = value;
				if (mEnable)
				{
					mSetDirty = true;
				}
			}
		}
	}

	public float VertexQuadX
	{
		get { return mVertexQuadX; }
		set
		{
			if (!Mathf.Approximately(mVertexQuadX, value))
			{
				mVertexQuadX = value;
				if (mEnable)
				{
					mSetDirty = true;
				}
			}
		}
	}
	public float VertexQuadY
	{
		get { return mVertexQuadY; }
		set
		{
			if (!Mathf.Approximately(mVertexQuadY, value))
			{
				mVertexQuadY = value;
				if (mEnable)
				{
					mSetDirty = true;
				}
			}
		}
	}
	void Awake()
	{
		sInstance = this;
		if (null == mSharedUIMaterial)
		{
			mSharedUIMaterial = Resources.Load<Material>("VertexDisMat");
		}
	}
	void OnDestroy()
	{
		sInstance = null;
	}
	void Start()
	{
		RebuildAll();
		// Recorded after the first scan so the next Update does not treat the starting material as
		// a change.
		mOldMaterial = mSharedUIMaterial;
	}
	void Update()
	{
		if (mSetDirty)
		{
			mSetDirty = false;
			MarkUIDirty();
		}
		if (mOldMaterial != mSharedUIMaterial)
		{
			mOldMaterial = mSharedUIMaterial;
			MarkUIDirty();
		}
	}

	void FlushCanvasArray()
	{
		mCanvasList.Clear();
		// Nested canvases are found as well, so a Graphic may be reached through more than one
		// canvas; the GetComponent checks here and in CheckGraphicVertexEffect keep it to one
		// component each.
		Canvas[] tCanvasArray = GameObject.FindObjectsOfType<Canvas>();
		for (int i = 0; i < tCanvasArray.Length; ++i)
		{
			GameObject tGo = tCanvasArray[i].gameObject;
			if (null != tGo)
			{
				mCanvasList.Add(tGo);
				if (null == tGo.GetComponent<VertexDisplacementCanvas>())
				{
					tGo.AddComponent<VertexDisplacementCanvas>();
				}
			}
		}
	}
	void CheckGraphicVertexEffect()
	{
		for (int i = 0; i < mCanvasList.Count; ++i)
		{
			Graphic[] tGraphicArray = mCanvasList[i].GetComponentsInChildren<Graphic>();
			foreach (Graphic tGraphic in tGraphicArray)
			{
				if (tGraphic.gameObject.GetComponent<VertexDisplacementPrimitive>() == null)
				{
					tGraphic.gameObject.AddComponent<VertexDisplacementPrimitive>();
				}
			}
		}
	}
	void MarkUIDirty()
	{
		for (int i = 0; i < mCanvasList.Count; ++i)
		{
			// A canvas destroyed since the last RebuildAll is skipped.
			if (null == mCanvasList[i])
			{
				continue;
			}
			Graphic[] tGraphicArray = mCanvasList[i].GetComponentsInChildren<Graphic>();
			foreach (Graphic tGraphic in tGraphicArray)
			{
				tGraphic.SetAllDirty();
			}
		}

	}

	/// <summary>
	/// 扫描每个UGUI的Graphic
	/// </summary>
	void RebuildAll()
	{
		FlushCanvasArray();
		CheckGraphicVertexEffect();
		// Components are added before the dirty pass so the rebuild it triggers already runs
		// through them.
		MarkUIDirty();
	}

	/// <summary>
	/// 重建所有的UGUI
	/// </summary>
	void RefreshAll()
	{
		MarkUIDirty();
	}

}
