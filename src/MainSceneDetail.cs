using UnityEngine;

/// <summary>
/// The detail panel of a video tile. Its Detail part (on this object or a child, with the
/// DetailFormat that holds the texts) writes the video's fields when it is shown.
/// </summary>
public class MainSceneDetail : MonoBehaviour
{
    public void ShowVideoDetail(EContentListType _type, VideoInfo _info)
    {
        // Web tiles have no video details.
        if (_info == null || _type == EContentListType.Web)
        {
            return;
        }

        Detail detail = GetComponentInChildren<Detail>(true);
        if (detail)
        {
            detail.ShowDetail(_info);
        }
        gameObject.SetActive(true);
    }
}
