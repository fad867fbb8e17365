/*
 * Base for components that react to the voice system. Enabling subscribes to permission updates,
 * calls getPermissionAllowed for id 0, then runs Handle_Common_OnEnable through SafeProc. An
 * update for id 0 that grants permission hooks the state and voice events and starts online
 * listening. Disabling runs Handle_Common_OnDisable, drops the permission subscription and quits
 * listening, which unhooks the voice events again. Subclasses override the three virtual handlers:
 * state and voice events reach them through SafeProc, while the permission result arrives by a
 * direct call.
 */
using Basic.StateMachine;
using UnityEngine;

public class VoiceBase : CommonBehaviour
{
    protected override void Common_OnEnable()
    {
        VRPresenter.Instance.eHandleEventUpdatePermission += EHandleEventUpdatePermission;
        PresenterCall2D.getPermissionAllowed(0);
	SafeProc.Call_0(Handle_Common_OnEnable);
    }

    protected override void Common_OnDisable()
    {
	SafeProc.Call_0(Handle_Common_OnDisable);

        VRPresenter.Instance.eHandleEventUpdatePermission -= EHandleEventUpdatePermission;
	
        QuitListening();
    }

    public void EHandleOnStateChanged(VoiceController.EVoiceState fromState, VoiceController.EVoiceState toState)
    {
	SafeProc.Call_2(Handle_OnStateChanged, fromState, toState);
    }

    public void EHandleOnHandleVoice(object sender, VoiceInfo info)
    {
	SafeProc.Call_1(Handle_OnHandleVoice, info);
    }

    public void EHandleEventUpdatePermission(object sender, EventUpdatePermission args)
    {
        if (args.permissionId == 0)
        {
            if (args.hasPermission)
            {
                // A grant while the handlers are added already replaces them, so a second grant
                // delivers no event twice.
                StartOnlineListening();
            }

            // Reached on both grant and denial, after listening has started on a grant; a denial
            // does not stop listening that is already running.
            Handle_OnUpdatePermission(args.hasPermission);
        }
    }

    //更新权限有权限 true - 有权限 false - 无权限
    public virtual void Handle_OnUpdatePermission(bool hasPermission)
    {
	
    }

    //状态改变  语音状态条常用
    public virtual void Handle_OnStateChanged(VoiceController.EVoiceState fromState, VoiceController.EVoiceState toState)
    {
	
    }

    //处理语音信息 语音视图常用
    public virtual void Handle_OnHandleVoice(VoiceInfo info)
    {

    }

    void StartOnlineListening()
    {
        VRPresenter.Instance.voiceInterface.OnStateChanged -= EHandleOnStateChanged;
        VRPresenter.Instance.voiceInterface.OnHandleVoice -= EHandleOnHandleVoice;
        VRPresenter.Instance.voiceInterface.OnStateChanged += EHandleOnStateChanged;
        VRPresenter.Instance.voiceInterface.OnHandleVoice += EHandleOnHandleVoice;
        //开始监听
        VRPresenter.Instance.voiceInterface.StartOnlineListening();
    }

    void QuitListening()
    {
        VRPresenter.Instance.voiceInterface.QuitListening();//界面对象使得语音系统停止

        VRPresenter.Instance.voiceInterface.OnHandleVoice -= EHandleOnHandleVoice;
        VRPresenter.Instance.voiceInterface.OnStateChanged -= EHandleOnStateChanged;
    }
}
