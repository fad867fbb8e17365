/*
 * Forwards requests to the CreateSkybox found among this object's children. Picture Next and Pre
 * step through the pictures, and the common ReturnHome action exits. Both handlers drop every
 * request while no CreateSkybox was found, and any other action falls through its switch
 * unhandled.
 */
using UnityEngine;

public class PicPresenter : CommonPresenter2<ECommonAction, EPictureAction> {
    private CreateSkybox mPic = null;

	public override void Handle_Common_Init ()
	{
        // The lookup runs once at init, so a CreateSkybox added under this object later is never
        // used.
        this.mPic = base.GetComponentInChildren<CreateSkybox>();
    }

	public override void Handle_CommonRequest(object sender, Request<ECommonAction> req)
    {
        if (this.mPic == null) { return; }
        switch (req.action)
        {
            case ECommonAction.ReturnHome:
                this.HandleReturnHome();
                break;
        }
    }

    public override void Handle_CommonRequest(object sender, Request<EPictureAction> req) {
        if (this.mPic == null) { return; }
        switch (req.action) {
			case EPictureAction.Next:
                this.HandleNext();
				break;
			case EPictureAction.Pre:
                this.HandlePre();
				break;
		}    
    } 
    
    public void HandleNext()
    {
        this.mPic.NextPic();
    }

    public void HandlePre()
    {
        this.mPic.PrePic();
    }

    public void HandleReturnHome()
    {
        this.mPic.Exit();
    }
}
