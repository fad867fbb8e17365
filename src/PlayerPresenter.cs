/*
 * Forwards requests to the Player found among this object's children. Common ReturnHome calls
 * Exit, while video Play and Pause call the player's Play and Pause. Both handlers ignore every
 * request while no Player was found.
 */
using UnityEngine;

public class PlayerPresenter : CommonPresenter2<ECommonAction, EVideoAction> {
	private Player mPlayer = null;

	public override void Handle_Common_Init ()
	{
        // The Player is looked up once at init, so one added under this object later is never
        // used.
        this.mPlayer = base.GetComponentInChildren<Player>();
    }

    public override void Handle_CommonRequest(object sender, Request<ECommonAction> req) {
        if (this.mPlayer != null) {
            switch (req.action) {
                case ECommonAction.ReturnHome:
                    HandleReturnHome();
                    break;
            }
        }
    }

	public override void Handle_CommonRequest(object sender, Request<EVideoAction> req) {
        if (this.mPlayer != null) {
			switch (req.action) {
				case EVideoAction.Play:
					HandlePlay();
					break;
				case EVideoAction.Pause:
					HandlePause();
					break;
			}
		}
    }

    public void HandlePlay() {
    	this.mPlayer.Play();
    }

    public void HandlePause() {
    	this.mPlayer.Pause();
    }

    public void HandleReturnHome() {
        this.mPlayer.Exit();
    }
}
