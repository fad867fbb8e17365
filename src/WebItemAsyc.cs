using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WebItemAsyc : Teleport 
{
    public Image mImage;            // 图片
    public Text mName;             // 网站的名称（目前直接用设定的视频名）

    private WebInfo mWebInfo;

    public void ApplyInfo(WebInfo info)
    {
        // An empty name returns early, so the icon is never loaded either.
        if (info.name != string.Empty)
        {
            mName.text = info.name;
            mWebInfo = info;
        }
        else
            return;

        if (info.iconUrlTd != string.Empty)
        {
            StartCoroutine(ApplyInfoAsync(info));
        }
    }

    private IEnumerator ApplyInfoAsync(WebInfo info)
    {
        // Shown as a placeholder until the download finishes; kept if the download fails. A web
        // address names no resource, and then the image keeps its own.
        Sprite placeholder = Resources.Load<Sprite>(info.iconUrlTd);
        if (placeholder)
            mImage.sprite = placeholder;
        WWW www = new WWW(info.iconUrlTd);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }
        if (!www.isDone)
        {
            www.Dispose();
            yield break;
        }

        var texture = www.texture;
        www.Dispose();
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        var sprite = Sprite.Create(texture, rect, pivot);
        mImage.sprite = sprite;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void HandleClick()
    {
        // The site's address goes where the web scene reads it.
        PlayerPrefs.SetString("siteurl", mWebInfo.siteUrl);
        Snapshot.WebpageInfo.mWebpageUrl = mWebInfo.siteUrl;
        VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnWebScene);
    }
}
