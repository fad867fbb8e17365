/// <summary>
/// A content-type button that sends its configured button type to MainSceneViewController when
/// clicked. It also shows or hides a focus image, which MainSceneTypeController uses to mark the
/// active type.
/// </summary>
public class MainSceneTypeBtn : BtnAnim2 {

    public MainSceneDataType.EButtonType mButtonType;
	
	public UnityEngine.UI.Image mFocusImage;


    public override void HandleClick()
    {
        MainSceneDataType.MainSceneButtonArgs args = new MainSceneDataType.MainSceneButtonArgs();

        args.buttonType = mButtonType;
        MainSceneViewController.Instance.IHandleButtonDown(args);
    }

    public void SetFocusImageEnable(bool enable)
    {
        if (mFocusImage)
        {
            mFocusImage.enabled = (enable) ? true : false;
        }
    }
}
