/*
 * Runs the update chain through platform callbacks. CheckUpdate asks for update info, a zero
 * result starts the download, and a zero download result starts the install. Each handler checks
 * UpdateParam.bCheckUpdate again, so clearing that flag stops the chain at the next step.
 */
using UnityEngine;

public class UpdateCtrl
{
    public UpdateCtrl()
    {

    }

    public void CheckUpdate()
    {
        if (!UpdateParam.bCheckUpdate)
        {
            return;
        }

        // Handlers are attached before checkUpdate is called, so a reply raised during that call
        // still reaches them.
        VRPresenter.Instance.eHandleEventGetUpdateInfo += EHandleEventGetUpdateInfo;
        VRPresenter.Instance.eHandleEventDownloadUpdateFileResult += EHandleEventDownloadUpdateFileResult;
        VRPresenter.Instance.eHandleEventProgressChange += EHandleEventProgressChange;

        PresenterCall2D.checkUpdate();
    }
    
    public void EHandleEventGetUpdateInfo(object sender, EventUpdateCtrlInfo info)
    {
        if (!UpdateParam.bCheckUpdate)
        {
            return;
        }

        if (info.result == 0)
        {
            PresenterCall2D.downloadUpdateFile();
        }
    }

    public void EHandleEventDownloadUpdateFileResult(object sender, EventUpdateCtrlInfo info)
    {
        if (!UpdateParam.bCheckUpdate)
        {
            return;
        }

        if (info.result == 0)
        {
            PresenterCall2D.installApp ();
        }
    }

    public void EHandleEventProgressChange(object sender, EventUpdateCtrlInfo info)
    {
        if (!UpdateParam.bCheckUpdate)
        {
            return;
        }
    }
}
