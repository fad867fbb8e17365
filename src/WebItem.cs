using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class WebItem : Teleport 
{
    public Image     mImage;            // 图片
    public Text      mName;             // 网站的名称（目前直接用设定的视频名）

    private WebInfo  mWebInfo;

    public event EventHandler<WebInfo> eHandleClickWebItem; 

    public void ApplyInfo(WebInfo info)
    {
        // An empty name aborts the whole update, icon included; a null name passes this check.
        if (info.name != string.Empty)
        {
            mName.text = info.name;
        }
        else
            return;

        if (info.iconUrlTd != string.Empty)
        {
            StartCoroutine(ApplyInfoAsync(info));
            // mWebInfo is stored only when an icon URL is present.
            mWebInfo = info;
        }
    }

    private IEnumerator ApplyInfoAsync(WebInfo info)
    {
        // A resource sprite loaded from the same path is shown first, then replaced if the
        // download succeeds; on a download error it stays. A web address names no resource, and
        // then the image keeps its own.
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
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    public override void HandleClick()
    {
        if (eHandleClickWebItem != null) // 有代理方法，则调用代理方法.
        {
            WebInfo info = new WebInfo();
            info.name = mName.text;
            // The event carries only the displayed name; the other fields of the new WebInfo stay
            // at their defaults.
            eHandleClickWebItem(this, info);
        }
        else
        {
        }
    }
}
