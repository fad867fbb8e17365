/*
 * Fills a detail panel's UI fields from one VideoInfo and skips any field that is unassigned.
 * Format runs each field's formatter through SafeProc.Call in turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailFormat : CommonBehaviour 
{
	public RawImage m_BKImage;
	public RawImage m_Image;
	public Text m_Title;
	public Text m_Score;
	public Text m_Count;
	public Text m_Size;
	public Text m_Describe;
	public Text m_Year;
	public Text m_Actor;
	public Text m_Source;

	public void Format(VideoInfo info)
	{
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatBKImage, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatImage, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatTitle, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatScore, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatCount, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatSize, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatDescribe, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatYear, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatSource, info);
		SafeProc.Call((SafeProc.Fn1<VideoInfo>)FormatActor, info);
	}

	private void FormatBKImage(VideoInfo info)
	{
		if (m_BKImage)
		{
			m_BKImage.texture = info.texture;
		}
	}

	private void FormatImage(VideoInfo info)
	{
		if (m_Image){
			m_Image.texture = info.texture;
		}
	}

	private void FormatTitle(VideoInfo info)
	{
		if (m_Title){
			m_Title.text = info.name;
		}
	}

	private void FormatScore(VideoInfo info)
	{
		if (m_Score){
			m_Score.text = info.score;
		}
	}

	/// <summary>
	/// Returns only the largest non-zero unit with its suffix: 3725 seconds gives 1 hour, 125 gives
	/// 2 minutes, and 0 gives "0" seconds, so the result is never empty.
	/// </summary>
	private string FormatTime(VideoInfo info)
	{
		string sTime = string.Empty;
		uint hour = info.duration / 3600;
		uint min = (info.duration % 3600) / 60;
		uint sec = (info.duration % 3600) % 60;
		if (hour > 0)
		{
			sTime += hour.ToString() + "小时";
		}
		else if (min > 0)
		{
			sTime += min.ToString() + "分钟";
		}
		else
		{
			sTime += sec.ToString() + "秒";
		}
		return sTime;

	}

	/// <summary>
	/// Joins year, duration and area with "|" and leaves out a year of 0. For example, year 0, 90
	/// seconds and an empty area give "1" with the minute suffix.
	/// </summary>
	private void FormatYear(VideoInfo info)
	{
		if (m_Year)
		{
			m_Year.text = string.Empty;
			if(info.year != 0)
				m_Year.text += info.year.ToString();
			string sTime = FormatTime(info);
			// FormatTime never returns empty, so this branch always runs and the area separator
			// always follows some text.
			if (!string.IsNullOrEmpty(sTime))
			{
				if (!string.IsNullOrEmpty(m_Year.text))
					m_Year.text += "|";
				m_Year.text +=  sTime;
			}
			if (!string.IsNullOrEmpty(info.area))
			{
				m_Year.text += "|" + info.area;
			}
		}
	}

	private void FormatCount(VideoInfo info)
	{
		if(m_Count){
			// Shows the play count followed by the same duration text, such as 12 plays and 2
			// minutes.
			m_Count.text = info.playCount.ToString() + "次播放 | " + FormatTime(info); 
		}
	}
	
	private void FormatSize(VideoInfo info)
	{
		if (m_Size){
			// Clears the size field whatever info holds.
			m_Size.text = string.Empty;
		}
	}

	private void FormatDescribe(VideoInfo info)
	{
		if (m_Describe){
			m_Describe.text = info.fullDesc;
		}
	}

	private void FormatActor(VideoInfo info)
	{
		// A null or empty actor clears the text.
		if (m_Actor && info.actor != null && !string.IsNullOrEmpty(info.actor)){
			m_Actor.text = info.actor;
		}
		else if (m_Actor){
			m_Actor.text = string.Empty;
		}
	}

	private void FormatSource( VideoInfo info )
	{
		if (m_Source)
		{
			m_Source.text = info.pageType;
		}
	}
}
