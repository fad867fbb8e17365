/*
 * Fades a group of BtnColor components together. Init gathers every BtnColor on this object and
 * its children, inactive ones included, whose m_group is in m_groupArray, or is 0 when that array
 * is empty. Alpha then moves either in Update after AlphaAnimation, optionally following a Delay
 * coroutine, or inside the WaitForAlphaAnimationDone coroutine. IsPlaying reports either kind of
 * fade, and Stop ends the Update-driven one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BtnColorCtrl : BtnColor
{
	public int[] m_groupArray;

	private float m_speed = 8f;
	private List<BtnColor> m_list;

	private float m_start;
	private float m_end;
	private bool m_anim = false;
	private bool m_isplaying = false;
	private HashSet<int> m_hashGroupArray;

	void Start()
	{
		Init ();
	}

	public override void Init()
	{
		if (m_init == false) 
		{
			base.Init ();
			
			BtnColor[] btnArray = GetComponentsInChildren<BtnColor> (true);

			m_hashGroupArray = new HashSet<int> ();
			m_list = new List<BtnColor> ();

			if (m_groupArray.Length > 0) 
			{
				foreach (int group in m_groupArray)
				{
					m_hashGroupArray.Add (group);
				}
			} 
			else 
			{
				m_hashGroupArray.Add (0);
			}
				
			if (btnArray.Length > 0) 
			{
				foreach (BtnColor btn in btnArray) 
				{
					if (m_hashGroupArray.Contains(btn.m_group)) 
					{
						m_list.Add (btn);
					}
				}
			}

			m_init = true;
		}
	}

	void Update()
	{
		if (m_anim) 
		{
			// Lerp eases out: from 0 toward 1 at speed 8 and 60 fps, each frame closes about 13%
			// of the remaining gap, so the fade ends only once Approximately accepts that gap.
			m_start = Mathf.Lerp (m_start, m_end, Time.deltaTime * m_speed);

			SetAllAlpha (m_start);
			if (m_start > m_end) 
			{
				if (Mathf.Approximately (m_start, m_end)) 
				{
					m_anim = false;
					m_isplaying = false;
				}	
			} 
			else 
			{
				if (Mathf.Approximately (m_start, m_end)) 
				{
					m_anim = false;
					m_isplaying = false;
				}
			}
		}
	}

	/// <summary>
	/// Appends the other controller's gathered buttons, so this controller's fades drive them too;
	/// binding the same controller twice adds them twice.
	/// </summary>
	public void Bind(BtnColorCtrl ctrl)
	{
		Init ();
		ctrl.Init ();
		if (ctrl.m_list.Count > 0) 
		{
			foreach (BtnColor btncolor in ctrl.m_list) 
			{
				m_list.Add (btncolor);
			}
		}
	}

	public void SetAllColor(Color c)
	{
		Init ();

		if (m_list.Count > 0) 
		{
			foreach (BtnColor btn in m_list) 
			{
				btn.SetColor (c);
			}
		}
	}

	public void SetAllAlpha(float a)
	{
		Init ();

		if (m_list.Count > 0) 
		{
			foreach (BtnColor btn in m_list) 
			{
				btn.SetAlpha (a);
			}
		}
	}

	public void AlphaAnimation(float start, float end, float speed, int delay = 0)
	{
		Init ();
		m_start = start;
		m_end = end;
		m_speed = speed;

		if (delay > 0)
			StartCoroutine ("Delay", delay);
		else
			m_anim = true;

		m_isplaying = true;
	}

	public IEnumerator WaitForAlphaAnimationDone(float start, float end, float time = 0.0f)
	{
		m_start = start;
		m_end = end;

		// Speed is alpha per second: 0 to 1 over 0.5 s gives 2. When time is 0 and start and end
		// differ, the result is infinite, and MoveTowards reaches end on the first step.
		m_speed = Mathf.Abs (end - start) / time;

		m_anim = false;
		m_isplaying = true;
		while (Mathf.Approximately (start, end) == false) 
		{
			start = Mathf.MoveTowards (start, end, m_speed * Time.deltaTime);

			SetAllAlpha (start);
			yield return null;
		}

		m_isplaying = false;
	}

	public bool IsPlaying()
	{
		return m_isplaying;
	}

	public void Stop()
	{
		StopCoroutine ("Delay");
		m_anim = false;
		m_isplaying = false;
	}

	private IEnumerator Delay(int delay)
	{
		yield return new WaitForSeconds (delay);

		m_anim = true;
	}
}
