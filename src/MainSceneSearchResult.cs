/*
 * Shows a search result count and puts the query into the input bar. A click reports a voice event
 * and opens a web search for the stored query.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainSceneSearchResult : MonoBehaviour {

    public Text mSearchResultCount;

    public string mQueryString;
    public int    mResultCount;
    public InputBar mInputBar;
	// Use this for initialization
	void Start () {
	    
	}
    void SetResultCount(int resultCount)
    {
        mSearchResultCount.text = string.Format("全部{0}条结果", resultCount);

    }
	public void SetQueryAndResultCount(string query, int resultCount)
	{
		mQueryString = query;
		mResultCount = resultCount;
		
		SetResultCount(resultCount);
		// Keeps the input bar text in step with the query shown here.
		mInputBar.SetInputText(query);
	}
	
    public void OnClick()
    {
        // Reports 2 when the search found no results and 1 otherwise, with the query as the only
        // argument.
        ReportVoiceHelper.VoiceReport(ReportVoiceHelper.ENVoiceKey.mainSceneTextLinkForBidu, (mResultCount == 0) ? 2 : 1, new string[] { mQueryString });
        //网页搜索.
        MainSceneViewController.Instance.NavigateToXbaseWeb(mQueryString, true);
    }

}
