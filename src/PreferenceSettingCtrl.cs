/*
 * Asks the 2D side for a preference setting, subscribing once to VRPresenter's preference event on
 * the first request. A cmd 0 reply with a non-empty message is parsed as an int into the shared
 * distance index.
 */
using UnityEngine;

public class PreferenceSettingCtrl
{
	private bool mInit = false;
	public PreferenceSettingCtrl ()
	{

	}

	public void getPrefercenSettingData(int setting) {
		if(!this.mInit){
			VRPresenter.Instance.eHandleEventPreference += new System.EventHandler<Event2DTo3D>(EHandleEventPreferenceSetting);
			this.mInit = true;
		}
		PresenterCall2D.getPrefercenSettingData(setting);
	}

	public void EHandleEventPreferenceSetting(object sender, Event2DTo3D args)
	{
		if(args.cmd == 0){
			if(args.msg != null && args.msg != string.Empty){
				// int.Parse throws if the message is not a plain integer.
				Snapshot.CommonInfo.mDistanceIndex = int.Parse(args.msg); 
			}
		}
	}
}
