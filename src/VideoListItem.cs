/*
 * One slot of the video list. ApplyInfo records a video and starts RequestPlayData, which
 * downloads the video's details as JSON and fills the name, score and up to three detail lines. It
 * then downloads the first small thumbnail into the background image. Each download is checked
 * against the current mVideoInfo when it finishes, so after ClearData or a later ApplyInfo a
 * pending result is dropped. ClearData wipes the texts, destroys the sprite and texture the
 * coroutine created and resets the Animator's bInitialized, while gaze enter and exit drive
 * bEnterItem and bFront on the child Animator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using LitJson;

public class VideoListItem : Teleport {

    private const string mApiRequest = "api/v1/movie/";
    /// <summary>
    /// The backend the details are fetched from, up to the request path.
    /// </summary>
    public static string sApiHost = "https://vr.video.example/";
    /// <summary>
    /// Id and title are read by VideoListActionBtn when clicked; mTitle is updated from the
    /// downloaded name.
    /// </summary>
    public uint mId;
    public string mTitle;
    private VideoInfo mVideoInfo;
    private Animator mAnimator;
    /// <summary>
    /// Set once a details download succeeds; ClearData only resets the view when it is true.
    /// </summary>
    private bool mInitialized;

    //UI部分
    private Image mBkImage;
    private Text mName;
    private Text mScore;
    private Text[] mDetail = new Text[3];

    // Use this for initialization
    void Start () {
        mAnimator = gameObject.GetComponentInChildren<Animator>();
        // Without an Animator the UI references stay null, and every later null check skips its
        // part.
        if (!mAnimator)
            return;
        mInitialized = false;
        mId = 0;
        mTitle = string.Empty;

        mBkImage = gameObject.transform.FindChild("BkImage").gameObject.GetComponent<Image>();
        mName = gameObject.transform.FindChild("MaskImage/VideoInfo/name").gameObject.GetComponent<Text>();
        mScore = gameObject.transform.FindChild("MaskImage/VideoInfo/score").gameObject.GetComponent<Text>();
        mDetail[0] = gameObject.transform.FindChild("MaskImage/VideoInfo/detail0").gameObject.GetComponent<Text>();
        mDetail[1] = gameObject.transform.FindChild("MaskImage/VideoInfo/detail1").gameObject.GetComponent<Text>();
        mDetail[2] = gameObject.transform.FindChild("MaskImage/VideoInfo/detail2").gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update () {

    
    }
    IEnumerator RequestPlayData(string id)
    {
        // download from backend
        string requestUrl = sApiHost + mApiRequest + id;
        WWW www = new WWW(requestUrl);
        yield return www;

        // ApplyInfo or ClearData gave the item over to another video, or to none, meanwhile.
        if (mVideoInfo == null || mVideoInfo.id.ToString() != id)
            yield break;
        if (!string.IsNullOrEmpty(www.error))
            yield break;
        if (!(www.isDone))
            yield break;

        // Marked before parsing, so even a reply with a message other than ok counts as shown, and
        // ClearData will reset the view.
        mInitialized = true;
        string jsString = www.text;
        JsonData jsData = JsonMapper.ToObject(jsString);

        // A reply without a message key is accepted; only a message other than ok stops here.
        if (jsData.Keys.Contains("message") && jsData["message"] != null && 
            !string.Equals(jsData["message"].ToString(), "ok"))
            yield break;

        // name
        if (mName != null)
        {
            if (jsData["data"].Keys.Contains("name") && jsData["data"]["name"] != null)
            {
                mName.text = jsData["data"]["name"].ToString();
                mTitle = mName.text;
            }
            else
                mName.text = null;
        }
        // score
        if (mScore != null)
        {
            if (jsData["data"].Keys.Contains("score") && jsData["data"]["score"] != null)
            {
                    mScore.text =jsData["data"]["score"].ToString();
            }
            else
                mScore.text = null;
        }

        // index counts filled detail lines, so present fields pack upward: with no playCount, area
        // goes to detail0 and duration to detail1.
        int index = 0;
        // playCount 
        if (mDetail[index] != null && jsData["data"].Keys.Contains("playCount") && jsData["data"]["playCount"] != null 
		    && !string.IsNullOrEmpty(jsData["data"]["playCount"].ToString()))
        {
            mDetail[index].text = jsData["data"]["playCount"].ToString() + "人播放";
            index++;
        }

        // area
        if (mDetail[index] != null && jsData["data"].Keys.Contains("area") && jsData["data"]["area"] != null
            && !string.IsNullOrEmpty(jsData["data"]["area"].ToString()))
        {
            mDetail[index].text = "地区：" + jsData["data"]["area"].ToString();
            index++;
        }

        // duration
        int second = 0;
        if (mDetail[index] != null && jsData["data"].Keys.Contains("duration") && jsData["data"]["duration"] != null
            && int.TryParse(jsData["data"]["duration"].ToString(), out second))
        {
            // Rounds up a part minute; e.g. 125 seconds shows 3 minutes, and exactly 120 shows 2.
            int minute = (second + 59) / 60;
            mDetail[index].text = "时长：" + minute + "分钟";
        }

        // thumb picture
        if (!jsData["data"].Keys.Contains("smallThumbnails") || jsData["data"]["smallThumbnails"].Count == 0
            || jsData["data"]["smallThumbnails"][0] == null)
            yield break;
         // Only the first small thumbnail is used; the second download gets the same staleness
         // check as the first.
         WWW wwwImage = new WWW(jsData["data"]["smallThumbnails"][0].ToString());
         yield return wwwImage;

         if (mVideoInfo == null || mVideoInfo.id.ToString() != id)
             yield break;
         if (!string.IsNullOrEmpty(wwwImage.error))
             yield break;
         if (!(wwwImage.isDone))
             yield break;
         if (mBkImage == null)
             yield break;
         Texture2D tex = wwwImage.texture;
         // The sprite covers the whole texture with its pivot at the centre.
         Rect rec = new Rect(0, 0, tex.width, tex.height);
         Vector2 pivot = new Vector2(0.5f, 0.5f);
         // A new sprite and texture are made per load; ClearData destroys them.
         Sprite tmpSprite = Sprite.Create(tex, rec, pivot);

         mBkImage.sprite = tmpSprite;

    }

    // 浏览结束清空数据
    public void ClearData()
    {
        // Cleared before the early returns so any pending download for this slot is dropped even
        // when nothing was shown yet.
        mVideoInfo = null;
        if (!mInitialized)
            return;
        if (!mAnimator)
            return;
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bInitialized", false);
        if (mName != null)
        {
            mName.text = null;
        }
        if (mScore != null)
            mScore.text = null;
        foreach (Text it in mDetail)
        {
            it.text = null;
        }
        if (mBkImage != null && mBkImage.sprite != null)
        {
            // The texture is reached through the sprite, so it is destroyed through the sprite
            // before the sprite itself; both were made by RequestPlayData.
            Destroy(mBkImage.sprite.texture);
            Destroy(mBkImage.sprite);
            mBkImage.sprite = null;
        }
        mInitialized = false;
    }


    // 凝视效果
    public override bool OnGazeEnter()
    {
        if (!mAnimator)
            return false;
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bEnterItem", true);
        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));
        return false;
    }
    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        return false;
    }
    public override void OnGazeExit()
    {
        if (!mAnimator)
            return;
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bEnterItem", false);
        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));
    }

    /// <summary>
    ///  mVideoInfo：浏览信息
    /// </summary>
    /// <param name="info">浏览信息</param>
	public   void ApplyInfo(VideoInfo info)
    {
        // Each call starts a new request; an earlier one still on its way is dropped when it lands.
        StartCoroutine(RequestPlayData(info.id.ToString()));
        // StartCoroutine runs RequestPlayData at once up to its first yield, and mVideoInfo is set
        // here before that download can finish, so the staleness check sees this video.
        mVideoInfo = info;
		mId = info.id;

       if (!mAnimator)
            return;

        AnimatorStateInfo animeinfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        // The Animator flag is raised as soon as info arrives, before the details are downloaded.
        mAnimator.SetBool("bInitialized", true);
    }
}
