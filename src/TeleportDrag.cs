/*
 * Turns gaze input on an object into drag events. A gaze click runs HandleClick, then Click, then
 * TeleportDragClick, which sends begin, drag and end drag in one go to the handlers above
 * GetEventObject(), positioned at the last gaze point. OnBeginDrag and OnEndDrag switch
 * PseudoReticle.bEnableGazeClick off and on and call the optional delegates. TeleportDragGazeStay
 * decides from dwell time whether the gaze has rested long enough.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class TeleportDrag : Teleport, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    // 定义拖动事件
    public delegate void EventHandleBeginDrag();
    public EventHandleBeginDrag eventHandleBeginDrag;
    public delegate void EventHandleDrag();
    public EventHandleDrag eventHandleDrag;
    public delegate void EventHandleEndDrag();
    public EventHandleEndDrag eventHandleEndDrag;

    // 定义单击传送事件
    public delegate void EventHandleClick();
    public EventHandleClick eventHandleClick;

    /// <summary>
    /// Dwell threshold in milliseconds; the gaze counts as done only once the counter exceeds it,
    /// not when it equals it.
    /// </summary>
    public int m_MaxCheckTick = 500;
	private int m_lastTick = 0;
	private Vector3 m_lastPos;
	private int m_checktick = 0;
    /// <summary>
    /// Sampling step in milliseconds: stillness is checked only when more than this has passed
    /// since the last sample, and each still sample adds exactly this amount.
    /// </summary>
    private int m_piecetick = 100;
    /// <summary>
    /// Largest distance from the anchor point that still counts as not moving.
    /// </summary>
    protected float m_movedistance = 0.1f;
    /// <summary>
    /// When set, the drag callbacks skip the delegates; bEnableGazeClick is toggled before that
    /// check and so still changes.
    /// </summary>
    private bool m_disabledEvent = false;

    void Start()
    {

    }

    void Update()
    {
    }
	
    public override void Click ()
    {
        TeleportDragClick();
    }

    public virtual void SetValue(float value)
    {

    }

    /// <summary>
    /// Simulates a whole drag within one call, only if some object from GetEventObject() upward
    /// handles IDragHandler. Begin, drag and end go in that order to the nearest handler of each,
    /// so when this object handles them bEnableGazeClick ends true again.
    /// </summary>
    public void  TeleportDragClick()
    {
        // 记录相应的游戏物体
        GameObject eventObject = GetEventObject();

        // 获取拖动事件句柄
        if (ExecuteEvents.GetEventHandler<IDragHandler>(eventObject) != null)
        {
            // 启动拖动事件
            PointerEventData pointData = new PointerEventData(EventSystem.current);
            // The pointer position is the x and y of the last gaze hit stored in m_gazePoint.
            pointData.position = new Vector2(m_gazePoint.x, m_gazePoint.y);
            // 拖动开始
            ExecuteEvents.Execute<IBeginDragHandler>(ExecuteEvents.GetEventHandler<IBeginDragHandler>(eventObject), pointData, ExecuteEvents.beginDragHandler);
            // 拖动中
            ExecuteEvents.Execute<IDragHandler>(ExecuteEvents.GetEventHandler<IDragHandler>(eventObject), pointData, ExecuteEvents.dragHandler);
            // 拖动结束
            ExecuteEvents.Execute<IEndDragHandler>(ExecuteEvents.GetEventHandler<IEndDragHandler>(eventObject), pointData, ExecuteEvents.endDragHandler);
        }
    }

    /// <summary>
    /// Sends only the drag step, without begin or end, so bEnableGazeClick is left as it is.
    /// </summary>
    public void TeleportDragHandler()
    {
        // 记录相应的游戏物体
        GameObject eventObject = GetEventObject();

        // 获取拖动事件句柄
        if (ExecuteEvents.GetEventHandler<IDragHandler>(eventObject) != null)
        {
            // 启动拖动事件
            PointerEventData pointData = new PointerEventData(EventSystem.current);
            pointData.position = new Vector2(m_gazePoint.x, m_gazePoint.y);
            // Drag中
            ExecuteEvents.Execute<IDragHandler>(ExecuteEvents.GetEventHandler<IDragHandler>(eventObject), pointData, ExecuteEvents.dragHandler);
        }
    }

    //======Teleport======//
    // 拖动开始
    public void OnBeginDrag(PointerEventData eventData)
    {
        PseudoReticle.bEnableGazeClick = false;
        if (m_disabledEvent)
        {
            return;
        }

        if (eventHandleBeginDrag != null)
        {
            eventHandleBeginDrag();
        }
    }
    // 拖动中
    public void OnDrag(PointerEventData eventData)
    {
       if (m_disabledEvent)
        {
            return;
        }

        if (eventHandleDrag != null)
        {
            eventHandleDrag();
        }
    }
    // 拖动结束
    public void OnEndDrag(PointerEventData eventData)
    {
        PseudoReticle.bEnableGazeClick = true;
        if (m_disabledEvent)
        {
            return;
        }

        if (eventHandleEndDrag != null)
        {
            eventHandleEndDrag();
        }
    }

    public override void HandleClick()
    {
        Click();
    }

    public override bool OnGazeEnter()
    {
        return false;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        // Disabled objects report false; with gaze turned off in PseudoReticle the dwell check is
        // skipped and true is returned at once.
        if (m_disabled)
        {
            return false;
        }
        if (!PseudoReticle.bEnableGaze)
        {
            return true;
        }
        return TeleportDragGazeStay(intersectionPosition);
    }

	public override void OnGazeExit()
	{

	}
    
    public bool TeleportDragGazeStay(Vector3 intersectionPosition)
    {
        m_gazePoint = intersectionPosition;
        bool bDone = false;
		// m_lastTick of zero marks the first call, which sets the anchor position and counter;
		// nothing here sets it back to zero.
		if (m_lastTick == 0) 
		{
			m_lastTick = System.Environment.TickCount;
			m_lastPos = intersectionPosition;
			m_checktick = 0;
		} 

		int tick = System.Environment.TickCount;
		// With the defaults, gaze held within 0.1 of the anchor adds 100 per sample. After the
		// sixth sample the counter is 600, above 500, and the method returns true. A move of 0.1
		// or more resets the counter and moves the anchor.
		if ((tick - m_lastTick) > m_piecetick)
		{
			if (Vector3.Distance (m_lastPos, intersectionPosition) < m_movedistance) 
			{
				m_checktick += m_piecetick;
			} 
			else 
			{
				m_checktick = 0;
				m_lastPos = intersectionPosition;
			}
			m_lastTick = tick;
		}

		// The counter is not cleared after passing the threshold, so later calls keep returning
		// true while the gaze stays put.
		if (m_checktick > m_MaxCheckTick) {
            bDone = true;
		}

        return bDone;
    }

    public void disabledEvent(bool disabled)
    {
        m_disabledEvent = disabled;
    }
}
