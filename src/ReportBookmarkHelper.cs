/*
 * Reports bookmark events through DataReport's dictionary overload under the shared use-data
 * command. Each key is the decimal text of an ENBookmarkReportKey value, so GotoBookmark becomes
 * "2401". Every value is a string, giving JSON such as {"2401":"1","2404":"2"}.
 */
using System.Collections.Generic;

public class ReportBookmarkHelper:DataReport
{
	static int m_cmdUseData = ReportParam.cmdUseData;
	/// <summary>
	/// These enum values are the wire keys themselves; URL maps to 2, so the url travels under key
	/// "2".
	/// </summary>
	public enum ENBookmarkReportKey
	{
		GotoBookmark = 2401,
		BookmarkClick = 2402,
		AddBookmark = 2403,

		Mode = 2404,
		URL = 2,

	};

	public static void ReportGotoBookmark()
	{
		Dictionary<string,object> paras = new Dictionary<string, object>();
		paras.Add(((int)ENBookmarkReportKey.GotoBookmark).ToString(),1.ToString());
		paras.Add(((int)ENBookmarkReportKey.Mode).ToString(),2.ToString());
		Report(m_cmdUseData,paras);
	}

	public static void ReportLoadBookmarkUrl(string url)
	{
		Dictionary<string,object> paras = new Dictionary<string, object>();
		paras.Add(((int)ENBookmarkReportKey.BookmarkClick).ToString(),1.ToString());
		paras.Add(((int)ENBookmarkReportKey.URL).ToString(),url);
		Report(m_cmdUseData,paras);
	}

	public static void ReportAddBookmarkUrl(string url)
	{
		Dictionary<string,object> paras = new Dictionary<string, object>();
		// The bookmark url is sent twice, as the AddBookmark value and again under the URL key.
		paras.Add(((int)ENBookmarkReportKey.AddBookmark).ToString(),url);
		paras.Add(((int)ENBookmarkReportKey.Mode).ToString(),2.ToString());
		paras.Add(((int)ENBookmarkReportKey.URL).ToString(),url);
		Report(m_cmdUseData,paras);
	}
}
