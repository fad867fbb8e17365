using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The picture scene's sky: shows on its renderer's material the pictures PlayerPrefs "pictype"
/// names, and steps through them. "pictype" holds either an image URL (ShowVRSceneImage), which is
/// downloaded, or the name of a picture gallery (a picture tile of the main menu or the web list),
/// whose pictures the scene holds in mGalleries. A picture that cannot be had shows as a blank sky.
/// It makes the scene's reports: enter at start, the time spent on a picture when leaving it,
/// next / previous / home on those clicks, and finish when the scene ends or the app pauses.
/// </summary>
public class CreateSkybox : MonoBehaviour
{
    /// <summary>
    /// A gallery of the scene: the name its tile stores as "pictype", and its pictures in order.
    /// </summary>
    [System.Serializable]
    public class Gallery
    {
        public string name;
        public Texture[] pictures;
    }

    public Gallery[] mGalleries;
    private List<Texture> mPics = new List<Texture>();
    private int mIndex = 0;
    /// <summary>
    /// Whole-second Time.time at which the current picture was shown.
    /// </summary>
    private int mPicBeginTick = 0;

    void Start()
    {
        string picType = PlayerPrefs.GetString("pictype", string.Empty);
        Snapshot.Pic360Info.mPicID = mIndex;

        if (picType.Contains("://"))
        {
            // The title is the one ShowVRSceneImage stored with the URL.
            mPics.Add(null);
            StartCoroutine(Download(picType));
        }
        else
        {
            Snapshot.Pic360Info.mPicTitle = picType;
            foreach (Gallery gallery in mGalleries)
            {
                if (gallery.name == picType)
                {
                    mPics.AddRange(gallery.pictures);
                }
            }
            if (mPics.Count == 0)
            {
                mPics.Add(null);
            }
        }
        ShowPic();
        mPicBeginTick = (int)Time.time;
        ReportPicSecne.ReportEnterScene();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ReportPicSecne.ReportFinish();
        }
        else
        {
            ReportPicSecne.ReportEnterScene();
        }
    }

    void OnDestroy()
    {
        ReportPicSecne.ReportDuration((int)Time.time - mPicBeginTick);
        ReportPicSecne.ReportFinish();
    }

    public void NextPic()
    {
        Step(1);
        ReportPicSecne.ReportClickNext();
    }

    public void PrePic()
    {
        Step(-1);
        ReportPicSecne.ReportClickPre();
    }

    public void Exit()
    {
        ReportPicSecne.ReportClickHome();
        VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnMainScene);
    }

    /// <summary>
    /// Moves by delta, wrapping at both ends: after the last picture comes the first.
    /// </summary>
    private void Step(int delta)
    {
        ReportPicSecne.ReportDuration((int)Time.time - mPicBeginTick);
        mIndex = (mIndex + delta + mPics.Count) % mPics.Count;
        Snapshot.Pic360Info.mPicID = mIndex;
        mPicBeginTick = (int)Time.time;
        ShowPic();
    }

    private IEnumerator Download(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            mPics[0] = www.texture;
            ShowPic();
        }
        www.Dispose();
    }

    private void ShowPic()
    {
        MeshRenderer rend = GetComponent<MeshRenderer>();
        if (rend)
        {
            rend.material.mainTexture = mPics[mIndex];
        }
    }
}
