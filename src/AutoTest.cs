/*
 * While the behaviour is initialised, it listens for VRPresenter's 2D-to-3D events. For cmd 3
 * messages whose JSON object has an Operation key, it sets or toggles the static
 * PseudoReticle.bEnableGazeClick flag.
 */
using System;
using System.Linq;
using LitJson;

public class AutoTest : CommonBehaviour {

    protected override void Common_Init() {
        VRPresenter.Instance.eHandleEvent2dTo3d +=new EventHandler<Event2DTo3D>(EHandleEvent2DTo3D);
    }

    protected override void Common_UnInit() {
        // Removing a newly built delegate works, because delegates compare equal by target and
        // method.
        VRPresenter.Instance.eHandleEvent2dTo3d -= new EventHandler<Event2DTo3D>(EHandleEvent2DTo3D);
    }

    public void EHandleEvent2DTo3D(object sender, Event2DTo3D args) {
        if(args.cmd == 3) {
            JsonData jsonData = JsonMapper.ToObject(args.msg);
            if(!jsonData.IsObject || !jsonData.Keys.Contains("Operation")) {
                return;
            }

            string operatorName = jsonData["Operation"].ToString();
            switch(operatorName) {
                case "SetReticleEnableClick": {
                        bool bEnable = true;
                        // Only an Enable value whose ToString is exactly "false" disables; a
                        // missing key or any other value enables.
                        if(jsonData.Keys.Contains("Enable") && jsonData["Enable"].ToString().Equals("false")) {
                            bEnable = false;
                        }

                        SetReticleEnableClick(bEnable);
                        break;
                    }
                case "SwitchReticleEnableClick": {
                        SwitchReticleEnableClick();
                        break;
                    }
                // Unknown operations and other cmd values are ignored.
                default: {
                        break;
                    }
            }
        }
    }

    protected void SetReticleEnableClick(bool enable) {
        PseudoReticle.bEnableGazeClick = enable;
    }

    protected void SwitchReticleEnableClick() {
        PseudoReticle.bEnableGazeClick = !PseudoReticle.bEnableGazeClick;
    }
}
