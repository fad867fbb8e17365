/*
 * Manages one icon slot of the web list. It receives an entry from WebListContent and shows its
 * sprite, and it plays an enter or exit animation on gaze. On click it opens the picture scene for
 * picture-type entries, or stores the page address and title in PlayerPrefs and Snapshot before
 * switching to the web scene.
 */
using UnityEngine;
using UnityEngine.UI;

// 网站类型
public enum WebItemType
{
    kNormalSite = 0,
    kTelrovelSite = 1,
};

public class WebListItem : Teleport
{
    public string mWebPageUrl;              //网页链接
    public string mWebPageTitle;            //网页标题
    public string imgType;                  //图片类型
    private WebItemType mType;
    private Animator mAnimator;

    private WebListContent goWebListContent;

	// Use this for initialization
    void Start()
    {
        mAnimator = gameObject.GetComponent<Animator>();
        GameObject goWebList = GameObject.Find("WebList");
        if (goWebList != null)
        {
            goWebListContent = goWebList.GetComponent<WebListContent>();
        }
	}
	
	// Update is called once per frame
    void Update()
    {
	}

    // 收到eventOnWebInfoList返回的数据后，再update里面的内容。(刚开始放异步消息，这个Update消息可能还没有到，需要注意)
    public void ApplyWebInfo(WebInfo info)
    {
        if (info == null)
            return;

        // The integer type is cast to WebItemType; a picture entry keeps only its name, used as
        // the picture type, while any other value keeps the address and title.
        mType = (WebItemType)info.type;
        if (mType == WebItemType.kTelrovelSite)
        {
            imgType = info.name;
        }
        else
        {
            mWebPageUrl = info.siteUrl;     // 全URL
            mWebPageTitle = info.name;      // 网站的标题
        }

        Image img = gameObject.GetComponent<Image>();
        // A null sprite leaves the current image in place, as when the icon download has not
        // finished yet.
        if (img != null && info.sprite != null)
        {
            img.sprite = info.sprite;
        }
    }
            
    public override bool OnGazeEnter()
    {
        if (!mAnimator)
            return true;

        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bEnterItem", true);

        return true;
    }
    public override void OnGazeExit()
    {
        if (!mAnimator)
            return;

        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bEnterItem", false);
    }

    public override void HandleClick()
    {
        // Picture entries open the picture scene; other entries switch to the web scene only when
        // the address is non-empty, otherwise the click does nothing.
        if (mType == WebItemType.kTelrovelSite)
        {
            PlayerPrefs.SetString("pictype", imgType);
            ReportMainScene.ReportYYPicClick(imgType, 0);
            VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnPictureScene);
        }
        else
        {
            if(!string.IsNullOrEmpty(mWebPageUrl))
            {
                PlayerPrefs.SetString("JSContentFilePath", Snapshot.CommonInfo.mXBaseJSFilePath);
                PlayerPrefs.SetString("XBaseConfigFilePath", Snapshot.CommonInfo.mXBaseConfigFilePath);

                // WebFlatEnviro reads sitetitle and siteurl back when the web scene is enabled,
                // and Snapshot holds the same pair for its duration reports.
                PlayerPrefs.SetString("siteurl", mWebPageUrl);
                PlayerPrefs.SetString("sitetitle", mWebPageTitle);

                // 保存起来，以备统计使用
                Snapshot.WebpageInfo.mWebpageUrl = mWebPageUrl;
                Snapshot.WebpageInfo.mWebpageTitle = mWebPageTitle;

                ReportMainScene.ReportWebSiteClick(mWebPageTitle, mWebPageUrl);
                VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnWebScene);
            }
        }
    }
}
