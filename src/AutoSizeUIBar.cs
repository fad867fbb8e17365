/*
 * Lays out the active direct children of this UI panel in one centred row or column, with a fixed
 * gap between neighbours. Handle_Common_Init captures the child list once, resets each child's
 * pivot, anchor and position, and runs the first layout. EnablePresetByIndex toggles one captured
 * child by index and lays out again. LayoutGameObject collects the active children, centres the
 * middle item (odd count) or the middle gap (even count) on the parent's origin, and walks outward
 * on both sides. Children added after init are not in the captured array, so they are never laid
 * out.
 */
using UnityEngine;

/// <summary>
/// 其父类的UI板，在运行时，会自动检测子体GameObject的激活情况，并排列子体
/// 自动排列其下Child中的active状态的GameObject，并对其重新排序
/// </summary>
public class AutoSizeUIBar : CommonBehaviour
{
	/// <summary>
	/// Gap in local units between neighbouring items along the layout axis, and around the middle
	/// item.
	/// </summary>
	public float	space_ = 0;
	public bool	Horizental_ = true; //水平排列 否则垂直排列

	/// <summary>
	/// Filled only by InitChildren, in hierarchy order, so array index equals child index. Stays
	/// null when there were no children at init.
	/// </summary>
	private GameObject[]	ItemInstance_;

	public override void Handle_Common_Init ()
	{
		space_ = Mathf.Abs (space_); // 只支持正值

		// InitChildren must run before the first layout: LayoutGameObject reads ItemInstance_ and
		// assumes the middle-centre pivot and anchor set there.
		InitChildren();

		LayoutGameObject ();
	}

	public override void Handle_Common_Start ()
	{
	}

	public override void Handle_Common_UnInit ()
	{
	}

	// Update is called once per frame
	public void Update ()
	{

	}

	public void LateUpdate ()
	{ // 放到最后
	}

	/// <summary>
	/// Returns false without changing anything when no children were captured or index is at or
	/// past the end. Otherwise it activates or deactivates that child, re-lays out all items and
	/// returns true.
	/// </summary>
	public bool EnablePresetByIndex(int index, bool active)
	{
		bool ret = false;
		if(ItemInstance_ == null) return ret;
		if(index >= this.ItemInstance_.Length) return ret;
		GameObject go = (GameObject)this.ItemInstance_.GetValue(index);
		go.SetActive(active);
		ret = true;
		this.LayoutGameObject();
		return ret;
	}
	
	/// <summary>
	/// 初始化子节点
	/// </summary>
	private void InitChildren()
	{
		int childCnt = this.gameObject.transform.childCount;

		// With no children the array stays null, so LayoutGameObject and EnablePresetByIndex
		// return early from then on.
		if (childCnt == 0)
						return;

		ItemInstance_ = new GameObject[childCnt];
	
				for (int i = 0; i < childCnt; ++i) {
			Transform itemTrans = this.gameObject.transform.GetChild (i);
						if (itemTrans == null) {
								continue;
						}

			ItemInstance_ [i] = itemTrans.gameObject;
		}

		InitRectTransforms (ItemInstance_);
	}

	// 初始化item 的 anchor 和 pivot
	private void InitRectTransforms(GameObject[] items)
	{
		// Gives every item a middle-centre pivot and anchor, so anchoredPosition measures from the
		// parent's centre to the item's centre, which the layout arithmetic relies on. Each item
		// must carry a RectTransform.
		if (items == null || items.Length == 0)
			return;

		for (int i = 0; i < items.Length; ++i) {
			GameObject item = (GameObject)items.GetValue(i);
			if(item == null)
			{
				continue;
			}
			RectTransform rectTrans = item.GetComponent<RectTransform>();
			rectTrans.SetPivot(PivotPresets.MiddleCenter);
			rectTrans.SetAnchor(AnchorPresets.MiddleCenter);
			item.transform.localPosition = Vector3.zero;
		}

	}

	public void LayoutGameObject()
	{
		if (ItemInstance_ == null || ItemInstance_.Length==0)
						return;

		// 先计算有多少active的元素
		int cnt = 0;
		foreach (GameObject item in ItemInstance_) {
			if(item == null)
			{
				continue;
			}
			if(item.activeSelf == true)
				cnt ++;
		}

		// If no item is active, the positions are left exactly as they were.
		if (cnt <= 0)
						return;

		GameObject[] ActiveItemInstance = new GameObject[cnt];
		int ActiveItemIndex = 0;
		foreach (GameObject item in ItemInstance_) 
		{
			if(item == null)
			{
				continue;
			}
			if(item.activeSelf == true)
				ActiveItemInstance[ActiveItemIndex++] = item;
		}

		bool isOdd = ((ActiveItemInstance.Length  %  2)==0 ) ? false:true; // 是否奇数

		// fMiddlePos is the edge where the next item on the negative side must end; fRightPos is
		// where the next item on the positive side must start. Both grow outward from 0.
		float fMiddlePos = 0;
		float fRightPos = 0;

		//middle
		if (isOdd) {
			// Odd count, e.g. three items 100 wide with space_ 10: the middle item sits at 0, so
			// fMiddlePos becomes -60 and fRightPos 60. The outer items are then centred at -110
			// and 110.
			GameObject item = (GameObject)ActiveItemInstance.GetValue(ActiveItemInstance.Length/2);
			if(item != null)
			{
				item.transform.localPosition = Vector3.zero;
				RectTransform rect = item.GetComponent<RectTransform>();
				fMiddlePos -= Horizental_?(rect.rect.width / 2):(rect.rect.height / 2);
				fRightPos += Horizental_?(rect.rect.width / 2):(rect.rect.height / 2);
				
				fMiddlePos -= space_;
				fRightPos += space_;
			}
			
		} else {
			// Even count, e.g. two items 100 wide with space_ 10: the middle gap is split, giving
			// edges -5 and 5. The items are centred at -55 and 55.
			fMiddlePos -= space_ / 2;
			fRightPos += space_ / 2;
		}
	
		// 从左向右排位置
		for(int i = ActiveItemInstance.Length / 2 -1;i >= 0 ;--i){
			GameObject item = (GameObject)ActiveItemInstance.GetValue(i);
			if(item == null)
			{
				continue;
			}
			RectTransform rect = item.GetComponent<RectTransform>();
			if (Horizental_) {
				rect.anchoredPosition = new Vector2(fMiddlePos-(rect.rect.width / 2), item.transform.localPosition.y);
				fMiddlePos -= rect.rect.width+space_;
			} else {
				rect.anchoredPosition = new Vector2(item.transform.localPosition.x , fMiddlePos-(rect.rect.height / 2));
				fMiddlePos -= rect.rect.height+space_;
			}

		}// End for

		// 从右向左排位置
		for(int i=(isOdd?ActiveItemInstance.Length / 2 +1:ActiveItemInstance.Length / 2);
		    i<ActiveItemInstance.Length;++i){
			GameObject item = (GameObject)ActiveItemInstance.GetValue(i);
			if(item == null)
			{
				continue;
			}
			RectTransform rect = item.GetComponent<RectTransform>();
			if (Horizental_) {
				rect.anchoredPosition = new Vector2(fRightPos + (rect.rect.width / 2) , item.transform.localPosition.y);
				fRightPos += rect.rect.width+space_;
			} else {
				rect.anchoredPosition = new Vector2(item.transform.localPosition.x, fRightPos + (rect.rect.height / 2));
				fRightPos += rect.rect.height+space_;
			}

		}// End for	
	}
	
	private void WatchPosition(GameObject go)
	{
		if(go != null)
		{
			Vector3 localpos = go.transform.localPosition;
			Vector3 wordpos = go.transform.position;
			string tag = go.transform.tag;
		}
	}
}
