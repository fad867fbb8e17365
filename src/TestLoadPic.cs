/*
 * Loads one image file from a fixed path and shows it on this object's UI Image. The file is read
 * on a worker thread through Loom.RunAsync. The texture and sprite are then built back on the main
 * thread through Loom.QueueOnMainThread, where Unity objects are created. The image size is kept
 * in static fields that TestCtrl reads to display the size.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class TestLoadPic : MonoBehaviour 
{
    public TestCtrl mTestCtrl;
    public GameObject mTitleBK;
    public static float sWidth = 0;
    public static float sHeight = 0;
    /// <summary>
    /// The picture loaded at start.
    /// </summary>
    public static string sImagePath = @"/storage/emulated/0/Download/baiduvrtest.png";

	void Start () 
    {
        string imagepath = sImagePath;
        // Cleared first so TestCtrl shows no size until a new image has loaded.
        sWidth = 0;
        sHeight = 0;
        LoadLocalImage(imagepath);
	}

    private void LoadLocalImage(string filePath)
    {
        if (!File.Exists(filePath))
        {
            // A missing file ends here with no callback, leaving the Image unchanged.
            return;
        }

        Loom.RunAsync(() => 
        { 
            bool isDone = false;
            Texture2D image = null;
            Sprite imageSprite = null;
            string error = string.Empty;
            byte[] bytes = null;

            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                }
                isDone = true;
            }
            catch (IOException ioe)
            {
                // On a read error isDone stays false, so the callback leaves the Image as it was.
                error = @"IOException";
            }
            
            Loom.QueueOnMainThread(() =>
            {
                if (isDone)
                {
                    // LoadImage replaces these placeholder dimensions with the file's own, so
                    // sWidth and sHeight hold the real size.
                    image = new Texture2D(1500, 1500);
                    image.LoadImage(bytes);
                    sWidth = image.width;
                    sHeight = image.height;
                    // A zero pivot puts the sprite's origin at its bottom-left corner.
                    imageSprite = Sprite.Create(image, new Rect(0, 0, sWidth, sHeight), new Vector2());
                }
                
                EventHandleDownloadFinish(isDone, imageSprite, error);
            });            
        });       
    }
    
    public void EventHandleDownloadFinish(bool isDone, Sprite imageSprite, string error)
    {
        if (isDone)
        {
            GetComponent<Image>().sprite = imageSprite;
            GetComponent<RectTransform>().sizeDelta = new Vector2(sWidth, sHeight);
         
            if (mTestCtrl)
            {
                // A zero step leaves the scale as it is and only refreshes the size label.
                mTestCtrl.TestImageSize(0);
            }

            if (mTitleBK)
            {
                // Places the title 70 units below the half-height; a 600-high image gives y =
                // -370.
                mTitleBK.transform.localPosition = new Vector3(0, -sHeight/2 - 70, 0);
            }
        }
    }
}
