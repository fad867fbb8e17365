using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Recycles a small pool of row objects (about one viewport of rows plus one) over a content area
/// sized for all rowCount_ rows, repositioning rows as the view scrolls.
/// </summary>
public class ScrollViewController : MonoBehaviour {

	private ScrollRect scrollRect_;

	public GameObject scrollView_;
	public int rowCount_;
	public float rowHeight_ = 50;
	public float itemGap_ = 0;
	public GameObject itemPrefab_;

	private ArrayList itemList_ = new ArrayList();

	// 记录滚轴的位置
	private Vector2 lastChangePos_ = new Vector2(0f, 1f);
	private RectTransform rectTransformOfScrollView_;
	public Scrollbar verticalSB_;

	/// <summary>
	/// Index range of data rows currently bound to the pooled items; endIndex - beginIndex + 1
	/// always equals the pool size when set here.
	/// </summary>
	public struct STRange
	{
		public int beginIndex;
		public int endIndex;
	}
	private STRange range_;



	void Awake() 
	{
		if (scrollView_ != null)
		{
			scrollRect_ = scrollView_.GetComponent<ScrollRect>();
			rectTransformOfScrollView_ = scrollView_.GetComponent<RectTransform>();
		}

		range_.beginIndex = range_.endIndex = 0;
	}

	void Start () 
	{
	}

	// Return the count of the active item
	public int GetActiveItemCount()
	{
		if (itemList_ != null)
		{
			return itemList_.Count;
		}

		return 0;
	}

	public GameObject GetActiveItemByIndex(int index)
	{
		GameObject go = null;

		if (itemList_ == null)
			return go;

		if (index < 0 || index >= itemList_.Count)
			return go;

		go = itemList_[index] as GameObject;

		return go;

	}


	// 当数据发生改变时，会调用到这个函数, 这里要调用 ResizeScrollContent
	public void RefreshData(int count, bool keepPosition = false)
	{
		// 设置 row 的个数，改变则会调用 ResizeScrollPanel
		SetRowCount(count);

	}

	public STRange GetVisibleRowRange()
	{
		return range_;
	}

	public int GetPageItemCount()
	{
		// Rounds rather than floors, so 230 px over 50 px rows gives 5 even though 4.6 rows fit.
		return Mathf.RoundToInt( ViewportHeight() / (rowHeight_+itemGap_) );
	}


	// 核心函数，实现无缝滚动
	public void OnValueChanged(Vector2 pos)
	{
		// 判断滚动的方向
		bool xChanged = true;
		bool yChanged = true;
		// y falling means scrolling toward the bottom (ScrollRect normalized y is 1 at top);
		// yChanged stays true unless y grew.
		if (pos.x < lastChangePos_.x)
		{
			xChanged = false;
		}
		if (pos.y > lastChangePos_.y)
		{
			yChanged = false;
		}
		// 主要处理 y轴改变时
		if (pos.y >= 1f || verticalSB_ != null && verticalSB_.value >= 1)
		{
			// Moves the content back to the top when the list is pulled past it, keeping its height.
			scrollRect_.content.offsetMin = new Vector2(0f, -ContentHeight());
			scrollRect_.content.offsetMax = new Vector2(0f, 0f);

			Request<EFavScrollAction> req = new Request<EFavScrollAction>(EFavScrollAction.kReachScrollTop);
			VRPresenter.Instance.Request(req);
		} 
		else if (pos.y <= 0f || verticalSB_ != null && verticalSB_.value <= 0) 
		{
			// Moves the content bottom to one viewport below the top anchor when the bottom is
			// reached, keeping its height; a list shorter than the viewport stays at the top.
			scrollRect_.content.offsetMax = new Vector2(0f, Mathf.Max(0f, ContentHeight() - ViewportHeight()));
			scrollRect_.content.offsetMin = new Vector2(0f, -ViewportHeight());
		
			Request<EFavScrollAction> req = new Request<EFavScrollAction>(EFavScrollAction.kReachScrollBottom);
			VRPresenter.Instance.Request(req);
		}

		lastChangePos_ = pos;

		// These checks run after lastChangePos_ is stored, so the next call still sees the latest
		// position even when no rows exist.
		if (scrollRect_ == null || itemList_.Count <= 0)
			return;

		if (rectTransformOfScrollView_ == null)
			return;

		if (yChanged)
		{
			GameObject firstItem = itemList_[0] as GameObject;
			GameObject lastItem = itemList_[itemList_.Count-1] as GameObject;;
			// 当最后的 item 没有被 scrollView 上边界覆盖到时需要移动
			if (!wasItemCoveredByTopEdge(lastItem))
			{
				int size = itemList_.Count;
				ArrayList tmpList = (ArrayList)itemList_.Clone();
				// Iterates a clone because MoveFirstToLast reorders itemList_; stops at the first
				// row still visible so only rows scrolled off the top are recycled.
				for (int l = 0; l < size-1; l++)
				{
					GameObject go = tmpList[l] as GameObject;
					if (wasItemCoveredByTopEdge(go))
					{
						MoveFirstToLast();
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				// 当顶边裁掉一半时，需要把内容补全，这在真正使用时会有用

				float hCutted = TopClippedHeight();
				// Example: hCutted 237, row 50 + gap 0 gives rent 37 and fixSize 200, so rows are
				// re-laid from the top of the fourth row slot.
				int rent = (int)hCutted % (int)(rowHeight_ + itemGap_);
				float fixSize = hCutted - rent;

				// 这段代码用来修复，encode 开始滚动时可能会与第二个 item 之间有空隙
				int size = itemList_.Count;
				for (int n = 0; n < size; n++)
				{
					GameObject go = itemList_[n] as GameObject;
					RectTransform t = go.GetComponent<RectTransform>();

					if (t != null)
					{
						float cc = fixSize + n * (rowHeight_+itemGap_) ;
						t.offsetMin = new Vector2(0, -rowHeight_ - cc);
						t.offsetMax = new Vector2(0, -cc );
					}
						
				}

				// Data index of the first pooled row is the number of whole row slots clipped off
				// the top.
				range_.beginIndex = (int)( hCutted / (rowHeight_ + itemGap_) );
				range_.endIndex = range_.beginIndex + itemList_.Count - 1;

				Request<EFavScrollAction, STRange> req = new Request<EFavScrollAction, STRange>(EFavScrollAction.kTotalMoved, range_);
				VRPresenter.Instance.Request(req);
			}


		}
		else
		{
			GameObject firstItem = itemList_[0] as GameObject;
			GameObject lastItem = itemList_[itemList_.Count-1] as GameObject;;
			// 当最开始的 item 没有被 srollView 下侧边界覆盖到时需要移动
			if (!wasItemCoveredByBottomEdge(firstItem))
			{
				int size = itemList_.Count;
				ArrayList tmpList = (ArrayList)itemList_.Clone();
				// Walks from the end of the clone toward index 1 because MoveLastToFirst reorders
				// itemList_.
				for (int l = size-1; l > 0; l--)
				{
					GameObject go = tmpList[l] as GameObject;
					if (wasItemCoveredByBottomEdge(go))
					{
						MoveLastToFirst();
					}
					else
					{
						break;
					}
				}

			}
			else
			{

				float hCutted = BottomClippedHeight();
				int rent = Mathf.RoundToInt(hCutted) % (int)(rowHeight_ + itemGap_);
				// fixSize is the bottom edge (measured down from the content top) of the last row
				// slot fully within the clipped area; rows are stacked upward from it.
				float fixSize = ContentHeight() - (hCutted - rent);

				// 这段代码用来修复，encode 开始滚动时可能会与第二个 item 之间有空隙
				int size = itemList_.Count;
				for (int n = size-1, m=0; n >=0 && m < size ; n--, m++)
				{
					GameObject go = itemList_[n] as GameObject;
					RectTransform t = go.GetComponent<RectTransform>();

					if (t != null)
					{
						float cc = fixSize - m * (rowHeight_+itemGap_); 
						t.offsetMin = new Vector2(0, -cc );
						t.offsetMax = new Vector2(0, -(cc - rowHeight_));
					}
				}

				// 如果第一个 item 不可见，把它移到最后面
				for (int i = 0; i < size; i++)
				{
					// Only one row is rotated at most, since the loop breaks after the first move;
					// wasItemVisible(0) is rechecked each pass otherwise. The row is placed one gap
					// below the last row, whose bottom lies at fixSize.
					if (!wasItemVisible(0))
					{
						GameObject go = itemList_[0] as GameObject;
						RectTransform t = go.GetComponent<RectTransform>();
						t.offsetMin = new Vector2(0, -(fixSize + itemGap_ + rowHeight_));
						t.offsetMax = new Vector2(0, -(fixSize + itemGap_));
						itemList_.RemoveAt(0);
						itemList_.Add(go);
						break;
					}
				}

				range_.beginIndex = GetActualIndexByVisibleIndex(0);
				range_.endIndex = range_.beginIndex + itemList_.Count - 1;

				Request<EFavScrollAction, STRange> req = new Request<EFavScrollAction, STRange>(EFavScrollAction.kTotalMoved, range_);
				VRPresenter.Instance.Request(req);

			}
		}
	}


	public void SetRowCount(int count, bool autoResizeContent = true)
	{
		rowCount_ = count;

		if (autoResizeContent)
		{
			ResizeScrollContent();
		}
	}

	public void SetRowHeight(float height, bool autoResizeContent=true )
	{
		rowHeight_ = height;

		if (autoResizeContent)
		{
			ResizeScrollContent();
		}
	}


	private float ContentHeight()
	{
		if (scrollRect_ != null)
		{
			return Mathf.Abs(scrollRect_.content.offsetMax.y - scrollRect_.content.offsetMin.y);
		}
		return .0f;
	}

	// 这里计算出 scrollView 视口部分的高度
	private float ViewportHeight()
	{
		if (rectTransformOfScrollView_ != null)
		{
			return Mathf.Abs(rectTransformOfScrollView_.offsetMax.y - rectTransformOfScrollView_.offsetMin.y);
		}
		return 0;
	}

	// return whether the item at index is visible 
	private bool wasItemVisible(int index)
	{
		bool f = false;

		if (index < 0 || index >= itemList_.Count)
			return f;

		GameObject go = itemList_[index] as GameObject;
		if (go == null)
			return f;

		if (!wasItemCoveredByTopEdge(go) && !wasItemCoveredByBottomEdge(go))
		{
			f = true;
		}

		return f;
	}

	private int GetActualIndexByVisibleIndex(int index)
	{
		int act = -1;

		if (index < 0 || index >= itemList_.Count)
			return act;

		GameObject go = itemList_[index] as GameObject;
		if (go == null)
			return act;

		RectTransform t = go.GetComponent<RectTransform>();
		// Derives the data index from the row's top offset, e.g. offsetMax.y -300 with 50 px rows
		// gives 6.
		act = (int)( Mathf.Abs( t.offsetMax.y ) /(rowHeight_+itemGap_) );

		return act;
	}

	// 初始化子视图
	// sets the value of the RectTransform
	private void InitListItem()
	{

		// 这里是用当前实例来间接销毁物体的，原因；(When there are multiple expired messages, when the destroy function has not been executed, you add a new message, this time there will appear both sides are exist in value) you may KNOW!
		int size = itemList_.Count;
		// Detaches old rows from the content before destroying them, as Destroy only takes effect
		// at the end of the frame; they are not reused.
		for (int i = 0; i < size; i++)
		{
			GameObject go = itemList_[i] as GameObject;
			if (go != null)
			{
				go.transform.parent = null;
				Destroy(go);
			}

		}
		itemList_.Clear();


		if (itemPrefab_ == null)
			return;

		RectTransform rt = scrollView_.GetComponent<RectTransform>();
		if (rt == null)
			return;

		// A zero or negative row height would divide by zero below; an empty list creates no rows.
		if (rowHeight_ <= 0 || rowCount_ <= 0)
			return;

		// 计算大概需要多少个 item 满足 viewport
		// 只会大和等于 viewport,因为好计算
		int count = Mathf.CeilToInt(ViewportHeight()/(rowHeight_+itemGap_));

		Vector3 p = new Vector3(0,0,0);
		// One extra row so a partly scrolled viewport still has a row to fill both clipped edges.
		for (int i = 0; i < (count + 1); i++)
		{
			GameObject go = Instantiate(itemPrefab_, p, Quaternion.identity) as GameObject;
			go.transform.parent = scrollRect_.content;

			go.SetActive(true);
			itemList_.Add(go);


			// set the value of the RectTransform
			RectTransform t = go.GetComponent<RectTransform>();
			if (t != null)
			{
				t.anchorMin = new Vector2(0, 1);
				t.anchorMax = new Vector2(1, 1);
				t.anchoredPosition3D = new Vector3(0.5f, 0.5f, 0);

				// Row i occupies offsets -i*(h+gap) down to -i*(h+gap)-h from the content top.
				float tmpy = i*rowHeight_ + i*itemGap_;
				t.offsetMin = new Vector2(0, -rowHeight_ - tmpy);
				t.offsetMax = new Vector2(0, -tmpy);

				t.localScale = new Vector3(1f, 1f, 1f);
				t.localRotation = Quaternion.identity;

			}
		}

		range_.beginIndex = 0;
		range_.endIndex = itemList_.Count-1;

		Request<EFavScrollAction> req = new Request<EFavScrollAction>(EFavScrollAction.kRelayout);
		VRPresenter.Instance.Request(req);

	}

	// Resize the Content of ScrollView, then reinit again
	// 这个函数应该在面板完成第一次 Layout 后才能使用，scrollRect_.content.offsetmax 的值才是准确的
	private void ResizeScrollContent()
	{
		if (scrollRect_ == null || scrollView_ == null)
			return;

		RectTransform rt = scrollRect_.content;
		// Must run after the first layout pass, otherwise offsets read from the content are not
		// yet accurate.
		rt.anchoredPosition = new Vector2(0,1);

		RectTransform aRt = scrollView_.GetComponent<RectTransform>();

		if (aRt == null)
			return;

		// Example: 10 rows of 50 with gap 5 gives 10*50 + 9*5 = 545.
		float height = rowCount_ *rowHeight_ + (rowCount_ - 1) * itemGap_;

		rt.anchorMin = new Vector2(0, 1);
		rt.anchorMax = new Vector2(1, 1);
		rt.offsetMin = new Vector2(0, -height);
		rt.offsetMax = new Vector2(0, 0);

		InitListItem();


	}

	// 把最上面的 item 放到最后面
	private void MoveFirstToLast()
	{
		// At the last bookmark no row is left to move below it.
		if (itemList_ == null || itemList_.Count < 2 || range_.endIndex >= rowCount_ - 1)
			return;
		GameObject firstItem = itemList_[0] as GameObject;
		GameObject lastItem = itemList_[itemList_.Count - 1] as GameObject;

		if (firstItem == null || lastItem == null)
			return;

		RectTransform firstRect = firstItem.GetComponent<RectTransform>();
		RectTransform lastRect = lastItem.GetComponent<RectTransform>();

		// 移动第一个 item 让其最上面的边和最下面的 item 的最下边成 itemGap_ 距离

		firstRect.offsetMin = new Vector2(firstRect.offsetMin.x, lastRect.offsetMin.y - itemGap_ - rowHeight_);
		// Places the first row one gap below the current last row, then rotates it to the end of
		// the list.
		firstRect.offsetMax = new Vector2(firstRect.offsetMax.x, lastRect.offsetMin.y - itemGap_);
		itemList_.RemoveAt(0);
		itemList_.Add(firstItem);

		++range_.beginIndex;
		++range_.endIndex;

		Request<EFavScrollAction, int> req = new Request<EFavScrollAction, int>(EFavScrollAction.kFirstMovedToLast, range_.endIndex);
		VRPresenter.Instance.Request(req);
	}

	private void MoveLastToFirst()
	{
		// At the first bookmark no row is left to move above it.
		if (itemList_ == null || itemList_.Count < 2 || range_.beginIndex <= 0)
			return;

		GameObject lastItem = itemList_[itemList_.Count - 1] as GameObject;
		GameObject firstItem = itemList_[0] as GameObject;

		if (firstItem == null || lastItem == null)
			return;

		RectTransform firstRect = firstItem.GetComponent<RectTransform>();
		RectTransform lastRect = lastItem.GetComponent<RectTransform>();

		lastRect.offsetMin = new Vector2(firstRect.offsetMin.x, firstRect.offsetMax.y + itemGap_);
		lastRect.offsetMax = new Vector2(firstRect.offsetMax.x, firstRect.offsetMax.y + itemGap_+ rowHeight_);

		itemList_.RemoveAt(itemList_.Count - 1);
		itemList_.Insert(0, lastItem);

		--range_.beginIndex;
		--range_.endIndex;


		Request<EFavScrollAction, int> req = new Request<EFavScrollAction, int>(EFavScrollAction.kLastMovedToFirst, range_.beginIndex);
		VRPresenter.Instance.Request(req);

	}

	private float TopClippedHeight()
	{
		float f = 0f;
		if (scrollRect_ == null)
			return f;

		// 返回的是绝对值
		f = Mathf.Abs(scrollRect_.content.offsetMax.y);
		return f;
	}

	private float BottomClippedHeight()
	{
		float f = 0f;
		if (scrollRect_ == null)
			return f;

		// 返回的是绝对值
		f = Mathf.Abs(scrollRect_.content.offsetMin.y) - ViewportHeight();
		return f;
	}


	private bool wasItemCoveredByTopEdge(GameObject go)
	{
		bool f = false;
		if (go == null)
			return f;

		if (scrollRect_ == null)
			return f;


		RectTransform t = go.GetComponent<RectTransform>();
		if (t == null)
			return f;

		// 裁掉的高度
		float h = TopClippedHeight();

		float gY = t.offsetMin.y;
		// Covered by the top edge when the row's bottom lies within the clipped height, on the top
		// edge, or at or above the content top.
		if ( gY < 0 && Mathf.Abs(gY) <= h || gY >= 0 )
		{
			f = true;
		}

		return f;

	}

	private bool wasItemCoveredByBottomEdge(GameObject go)
	{
		bool f = false;
		if (go == null)
			return f;

		if (rectTransformOfScrollView_ == null)
			return f;


		RectTransform t = go.GetComponent<RectTransform>();
		if (t == null)
			return f;

		// 裁掉的高度
		float h = TopClippedHeight();
		float viewportHeight = h + ViewportHeight() ;

		float gY = t.offsetMax.y;
		// Covered by the bottom edge when the row's top lies at or below the viewport's lower
		// edge.
		if ( gY < 0 && viewportHeight <= Mathf.Abs(gY) )
		{
			f = true;
		}

		return f;
	}





}
