/*
 * One slot of the panoramic list. ApplyInfo binds the slot to a video, sets the Animator's
 * bInitialized flag, and starts a coroutine. The coroutine fetches the video's details as JSON
 * over HTTP, fills the title, name, score and up to three detail lines, then downloads the first
 * small thumbnail into the background image. ClearData unbinds the slot and, if details had
 * arrived, wipes the text and destroys the thumbnail. After each download the coroutine checks
 * that the slot is still bound to the same id, so a late reply for a replaced video is dropped.
 */
using LitJson;

using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class PanoramicListItem : Teleport
{
    /// <summary>
    /// The path goes between the host and the id: for id 42 the URL ends in api/v1/movie/42.
    /// </summary>
    private const string mApiRequest = "api/v1/movie/";
    /// <summary>
    /// The backend the details are fetched from, up to the request path.
    /// </summary>
    public static string sApiHost = "https://vr.example/";

    /// <summary>
    /// Public so the action button can read the bound id and title. mTitleStr is set only once the
    /// details arrive.
    /// </summary>
    public uint mId;
    public string mTitleStr;

    /// <summary>
    /// The video the slot is bound to, or null after ClearData. The coroutine compares its id with
    /// the id it was started for to detect a stale reply.
    /// </summary>
    private VideoInfo mVideoInfo;

    private Animator mAnimator;

    /// <summary>
    /// True once a details reply has been received for the bound video. ClearData resets the
    /// display only when this is set.
    /// </summary>
    private bool mInitialized;

    private Image mBkImage;
    private Text mTitle;
    private Text mName;
    private Text mScore;
    private Text[] mDetail = new Text[3];

    private void Start()
    {
        mAnimator = gameObject.GetComponentInChildren<Animator>();
        if (!mAnimator)
        {
            // Without an Animator, Start returns here, so none of the text and image references
            // are looked up.
            return;
        }

        mInitialized = false;

        mId = 0;
        mTitleStr = string.Empty;

        mBkImage = transform.FindChild("BkImage").gameObject.GetComponent<Image>();
        if (!mBkImage)
        {
        }

        mTitle = transform.FindChild("videoTitle/title").gameObject.GetComponent<Text>();
        if (!mTitle)
        {
        }

        mName = transform.FindChild("MaskImage/VideoInfo/name").gameObject.GetComponent<Text>();
        if (!mName)
        {
        }

        mScore = transform.FindChild("MaskImage/VideoInfo/score").gameObject.GetComponent<Text>();
        if (!mScore)
        {
        }

        mDetail[0] = transform.FindChild("MaskImage/VideoInfo/detail0").gameObject.GetComponent<Text>();
        if (!mDetail[0])
        {
        }

        mDetail[1] = transform.FindChild("MaskImage/VideoInfo/detail1").gameObject.GetComponent<Text>();
        if (!mDetail[1])
        {
        }

        mDetail[2] = transform.FindChild("MaskImage/VideoInfo/detail2").gameObject.GetComponent<Text>();
        if (!mDetail[2])
        {
        }
    }

    private void Update()
    {
    }

    private IEnumerator RequestPlayData(string id)
    {
        string requestUrl = sApiHost + mApiRequest + id;
        WWW www = new WWW(requestUrl);

        // Yielding a WWW suspends the coroutine until the download completes.
        yield return www;

        // ApplyInfo or ClearData gave the slot over to another video, or to none, meanwhile.
        if (null == mVideoInfo || mVideoInfo.id.ToString() != id)
        {
            yield break;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        if (!www.isDone)
        {
            yield break;
        }

        // Set before the body is parsed, so ClearData resets the display even when the reply turns
        // out to carry a message other than ok.
        mInitialized = true;

        string jsString = www.text;

        JsonData jsData = JsonMapper.ToObject(jsString);

        // A reply whose message is anything but "ok" is ignored. A reply with no message key is
        // accepted.
        if (jsData.Keys.Contains("message") && null != jsData["message"] && !string.Equals(jsData["message"].ToString(), "ok"))
        {
            yield break;
        }

        if (mTitle)
        {
            if (jsData["data"].Keys.Contains("name") && null != jsData["data"]["name"])
            {
                mTitle.text = jsData["data"]["name"].ToString();
                mTitleStr = mTitle.text;
            }
            else
            {
                mTitle.text = null;
            }
        }

        if (mName)
        {
            if (jsData["data"].Keys.Contains("name") && null != jsData["data"]["name"])
            {
                mName.text = jsData["data"]["name"].ToString();
            }
            else
            {
                mName.text = null;
            }
        }

        if (mScore)
        {
            if (jsData["data"].Keys.Contains("score") && null != jsData["data"]["score"])
            {
                mScore.text = jsData["data"]["score"].ToString();
            }
            else
            {
                mScore.text = null;
            }
        }

        int index = 0;

        if (mDetail[index] && jsData["data"].Keys.Contains("playCount") && null != jsData["data"]["playCount"] && !string.IsNullOrEmpty(jsData["data"]["playCount"].ToString()))
        {
            mDetail[index].text = jsData["data"]["playCount"].ToString() + "人播放";
            ++index;
        }

        if (mDetail[index] && jsData["data"].Keys.Contains("area") && null != jsData["data"]["area"] && !string.IsNullOrEmpty(jsData["data"]["area"].ToString()))
        {
            mDetail[index].text = "地区：" + jsData["data"]["area"].ToString();
            ++index;
        }

        int second = 0;
        // Example: a duration of 61 seconds shows 2 minutes, 60 shows 1 and 0 shows 0.
        if (mDetail[index] && jsData["data"].Keys.Contains("duration") && null != jsData["data"]["duration"] && int.TryParse(jsData["data"]["duration"].ToString(), out second))
        {
            //second to minute
            int minute = (second + 59) / 60; // + 59 rounds up a remainder
            mDetail[index].text = "时长：" + minute + "分钟";
        }

        // With no thumbnail list, or an empty one, the coroutine ends here and the background
        // keeps its current sprite.
        if (!jsData["data"].Keys.Contains("smallThumbnails") || 0 == jsData["data"]["smallThumbnails"].Count
            || null == jsData["data"]["smallThumbnails"][0])
        {
            yield break;
        }

        WWW wwwImage = new WWW(jsData["data"]["smallThumbnails"][0].ToString());

        yield return wwwImage;

        // The thumbnail download is a second wait, so the slot is checked again for a rebind.
        if (null == mVideoInfo || mVideoInfo.id.ToString() != id)
        {
            yield break;
        }

        if (!string.IsNullOrEmpty(wwwImage.error))
        {
            yield break;
        }

        if (!wwwImage.isDone)
        {
            yield break;
        }

        if (!mBkImage)
        {
            yield break;
        }

        Texture2D texture = wwwImage.texture;
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        // The sprite covers the whole texture with a centered pivot; ClearData destroys both.
        Sprite sprite = Sprite.Create(texture, rect, pivot);
        mBkImage.sprite = sprite;
    }

    /// <summary>
    /// Resets text, background and the bInitialized state only if data was applied since the last
    /// clear; a request still on its way is dropped.
    /// </summary>
    public void ClearData()
    {
        // The slot is unbound even when nothing was shown. This is what makes an outstanding
        // RequestPlayData stop at its id check.
        mVideoInfo = null;

        //Initialized information
        if (mInitialized)
        {
            if (!mAnimator)
            {
            }

            AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
            mAnimator.SetBool("bInitialized", false);

            if (mTitle)
            {
                mTitle.text = null;
            }

            if (mName)
            {
                mName.text = null;
            }

            if (mScore)
            {
                mScore.text = null;
            }

            foreach (Text item in mDetail)
            {
                item.text = null;
            }

            // RequestPlayData created this texture and sprite for this slot alone, so both are
            // destroyed here and not carried over to the next video.
            if (mBkImage && mBkImage.sprite)
            {
                Destroy(mBkImage.sprite.texture);
                Destroy(mBkImage.sprite);
                mBkImage.sprite = null;
            }

            mInitialized = false;
        }
    }

    public override bool OnGazeEnter()
    {
        if (!mAnimator)
        {
            return false;
        }

        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

        // Sets the item's own flag and recomputes bFront from both flags, by the same rule
        // PanoramicListActionBtn uses.
        mAnimator.SetBool("bEnterItem", true);

        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));

        return false;
    }

    //not clickable
    public override bool OnGazeStay(Vector3 intersectionPosition)
    {
        return false;
    }

    public override void OnGazeExit()
    {
        if (!mAnimator)
        {
            return;
        }

        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);

        mAnimator.SetBool("bEnterItem", false);

        mAnimator.SetBool("bFront", mAnimator.GetBool("bEnterActBtn") || mAnimator.GetBool("bEnterItem"));
    }

    /// <summary>
    /// The coroutine is started before mVideoInfo is set. This works because here it runs only up
    /// to its first yield, and its id check comes after the download. Rebinding the slot to the
    /// same id keeps an older request valid as well.
    /// </summary>
    public void ApplyInfo(VideoInfo info)
    {
        StartCoroutine(RequestPlayData(info.id.ToString()));

        mVideoInfo = info;

        mId = info.id;

        if (!mAnimator)
        {
            return;
        }

        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        mAnimator.SetBool("bInitialized", true);
    }
}
