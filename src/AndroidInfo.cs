/*
 * Keeps the latest battery level and network status from VRPresenter's events and passes them to
 * the status bar as requests. Create needs VRPresenter.Instance to exist already. A second call to
 * Create does nothing, so each event is handled once. Each event updates its own field and then
 * resends both values.
 */
using System;

/// <summary>
/// 保存 2D 端通知的电量与网络状态，并交给状态栏 (PlanePresenter)
/// </summary>
public class AndroidInfo
{
    public static AndroidInfo Instance { get; private set; }

    /// <summary>
    /// -1 means no battery level has arrived yet, and Send skips it until one does.
    /// </summary>
    private float mBatteryLevel = -1;
    private ENetWorkStatus mNetStatus = ENetWorkStatus.Null;

    public static void Create()
    {
        if (Instance != null)
        {
            return;
        }
        Instance = new AndroidInfo();
        VRPresenter.Instance.eHandleEventBatteryChangeInfo += Instance.EHandleBatteryChange;
        VRPresenter.Instance.eHandleEvent2dTo3d += Instance.EHandleEvent2DTo3D;
    }

    private void EHandleBatteryChange(object sender, EventBatteryChangeInfo info)
    {
        mBatteryLevel = info.level;
        Send();
    }

    /// <summary>
    /// cmd 0 断网，1 非 WiFi，2 恢复
    /// </summary>
    private void EHandleEvent2DTo3D(object sender, Event2DTo3D args)
    {
        if (args.cmd == 0)
        {
            mNetStatus = ENetWorkStatus.NetDisabled;
        }
        else if (args.cmd == 1)
        {
            mNetStatus = ENetWorkStatus.NetEnabled;
        }
        else if (args.cmd == 2)
        {
            mNetStatus = ENetWorkStatus.WifiEnabled;
        }
        else
        {
            // Any other cmd leaves the status unchanged and sends nothing.
            return;
        }
        Send();
    }

    /// <summary>
    /// Both values go out together, so a battery change also resends the network status.
    /// </summary>
    public void Send()
    {
        if (mNetStatus != ENetWorkStatus.Null)
        {
            VRPresenter.Instance.Request(new Request<EPlaneAction, ENetWorkStatus>(EPlaneAction.UpdateNetInfo, mNetStatus));
        }
        if (mBatteryLevel >= 0)
        {
            VRPresenter.Instance.Request(new Request<EPlaneAction, float>(EPlaneAction.UpdateBatteryInfo, mBatteryLevel));
        }
    }
}
