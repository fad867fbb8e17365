/*
 * Fills a 13-slot float profile with screen and glasses parameters taken from the JSON text in
 * mUserConfigure. GetProfile parses that text and hands the root object to GetScreenData and
 * GetGlassData, which each deserialize their own section into a static cached object and copy its
 * fields into fixed slots. The cached ScreenInfo and GlassInfo persist across calls, so a later
 * configuration missing a section still reuses the values parsed before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;



public class VRConfigure
{
	/// <summary>
	/// 屏幕对象
	/// </summary>
	private static ScreenInfo mScreenInfo;
	/// <summary>
	/// 眼镜对象
	/// </summary>
	private static GlassInfo mGlassInfo;

	/// <summary>
	/// Null or empty here makes GetProfile return false without touching profile.
	/// </summary>
	public static string mUserConfigure = null;
	public static void getUserConfigure()
	{
		PresenterCall2D.getUserConfigure ();
	}
	public static void getPageListConfigure()
	{
		PresenterCall2D.getPageListConfigure ();
	}
	/// <summary>
	/// 获取眼镜的所有参数
	/// </summary>
	/// <param name="profile">类型为float[13]，底层传进来的是设置好的默认值</param>
	public static bool GetProfile(float[] profile)
	{
		string result = VRConfigure.mUserConfigure;
		if (result == null || result == string.Empty)
		{
			return false;
		}

		try
		{
			JsonData jsData = JsonMapper.ToObject(result);
			if (jsData.IsObject)
			{
				// Both helpers run before the OR, so screen and glass slots are each filled
				// whenever their data exists; the result is true if either wrote anything.
				bool screenFilled = GetScreenData(jsData, profile);
				bool glassFilled = GetGlassData(jsData, profile);
				return screenFilled || glassFilled;
			}
		}
		catch (JsonException)
		{
		}
		// Invalid JSON or a non-object root leaves the caller's defaults and returns false.
		return false;
	}

	/// <summary>
	/// 获取屏幕参数
	/// </summary>
	/// <param name="jsData">The js data.</param>
	/// <param name="profile">Profile.</param>
	public static bool GetScreenData(JsonData jsData, float[] profile)
	{
		bool filled = false;
		if(((IDictionary)jsData).Contains("ScreenInfo"))
		{
			JsonData screenInfoJS = jsData["ScreenInfo"];
			try
			{
				mScreenInfo = JsonMapper.ToObject<ScreenInfo>(screenInfoJS.ToString());
			}
			catch (JsonException)
			{
				// Retry path: the section is reserialized with ToJson and parsed again; a
				// JsonException here reaches GetProfile's catch.
				mScreenInfo = JsonMapper.ToObject<ScreenInfo>(screenInfoJS.ToJson());
			}
		}

		if(mScreenInfo != null)
		{
			// Slot 4 takes the larger side and slot 5 the smaller, e.g. height 1080, width 1920
			// gives 1920 and 1080.
			profile[4] = (float)(mScreenInfo.height >= mScreenInfo.width ? mScreenInfo.height : mScreenInfo.width);
			profile[5] = (float)(mScreenInfo.height < mScreenInfo.width ? mScreenInfo.height : mScreenInfo.width);
			profile[6] = (float)mScreenInfo.border;
			filled = true;
		}

		else if (profile[4] < profile[5])
		{
			// Without screen data the defaults are still ordered larger-first, e.g. 1080, 1920
			// becomes 1920, 1080.
			float f = profile[4];
			profile[4] = profile[5];
			profile[5] = f;
		}
		return filled;
	}
	/// <summary>
	/// 获取眼镜参数
	/// </summary>
	/// <param name="jsData">The js data.</param>
	/// <param name="profile">Profile.</param>
	public static bool GetGlassData(JsonData jsData, float[] profile)
	{
		bool filled = false;
		if(((IDictionary)jsData).Contains("GlassInfo"))
		{
			JsonData glassInfoJS = jsData["GlassInfo"];
			try
			{
				mGlassInfo = JsonMapper.ToObject<GlassInfo>(glassInfoJS.ToString());
			}
			catch (JsonException)
			{
				mGlassInfo = JsonMapper.ToObject<GlassInfo>(glassInfoJS.ToJson());
			}
		}

		if(mGlassInfo!=null)
		{
			// Glass data owns slots 0–3 and 7–12; slots 4–6 belong to the screen.
			profile[0] = (float)mGlassInfo.outer;
			profile[1] = (float)mGlassInfo.upper;
			profile[2] = (float)mGlassInfo.inner;
			profile[3] = (float)mGlassInfo.lower;
			profile[7] = (float)mGlassInfo.separation;
			profile[8] = (float)mGlassInfo.offset;
			profile[9] = (float)mGlassInfo.screenDistance;
			profile[10] = mGlassInfo.alignment;
			profile[11] = (float)mGlassInfo.k1;
			profile[12] = (float)mGlassInfo.k2;
			filled = true;
		}
		return filled;
	}
}
