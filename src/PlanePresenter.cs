/*
 * Routes plane actions to the status widgets below it. Network status goes to the first
 * NetworkSignal child and battery power to the first BatteryStatus child; each is skipped when no
 * such child exists.
 */
using UnityEngine;

public class PlanePresenter : CommonPresenter<EPlaneAction>
{
    public override void Handle_Common_Start()
    {
        VRPresenter.Instance.UpdateAndroidInfo(string.Empty);
    }

    public override void Handle_CommonRequest(object sender, Request<EPlaneAction> request)
    {
        if (request.action == EPlaneAction.UpdateNetInfo)
        {
            // The request must be the typed subclass that carries the payload for its action. The
            // as cast gives null otherwise.
            Request<EPlaneAction, ENetWorkStatus> info = request as Request<EPlaneAction, ENetWorkStatus>;
            UpdateNetInfo(info.data);
        }
        else if (request.action == EPlaneAction.UpdateBatteryInfo)
        {
            Request<EPlaneAction, float> info = request as Request<EPlaneAction, float>;
            UpdateBatteryInfo(info.data);
        }
    }

    private void UpdateNetInfo(ENetWorkStatus nStatus)
    {
        NetworkSignal network = GetComponentInChildren<NetworkSignal>();
        if (network)
        {
            network.UpdateNetInfo(nStatus);
        }
    }

    private void UpdateBatteryInfo(float fPower)
    {
        BatteryStatus battery = GetComponentInChildren<BatteryStatus>();
        if (battery)
        {
            battery.UpdateBatteryInfo(fPower);
        }
    }
}
