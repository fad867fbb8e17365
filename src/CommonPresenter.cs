/*
 * Connects a behaviour to VRPresenter's request event and passes on only requests whose first
 * generic argument is ActionType.
 */
using UnityEngine;


public class CommonPresenter<ActionType>: CommonBehaviour
{
    protected override void Common_Init()
    {
        VRPresenter.Instance.eHandleRequest += Common_HandleRequest;    
        SafeProc.Call(new SafeProc.Fn(Handle_Common_Init));
    }

    protected override void Common_Start()
    {
        // CheckRequestStack runs before the Start hook, after Init has already subscribed.
        VRPresenter.Instance.CheckRequestStack();
        SafeProc.Call(new SafeProc.Fn(Handle_Common_Start));
    }

    protected override void Common_UnInit()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_UnInit));
        // Unsubscribing after the hook lets the hook run while still subscribed, and removes this
        // behaviour from the event when it is destroyed.
        VRPresenter.Instance.eHandleRequest -= Common_HandleRequest;    
    }    

    protected virtual void Common_HandleRequest(object sender, RequestArgs req)
    {
        System.Type[] types = req.GetType().GetGenericArguments();
        // A non-generic request has no generic arguments and is ignored.
        if (types.Length < 1 || types[0] != typeof(ActionType))
        {
            return;
        }

        Request<ActionType> request = (Request<ActionType>)req;

        SafeProc.Call(new SafeProc.Fn2<object, Request<ActionType>>(Handle_CommonRequest), sender, request);

    }

    public virtual void Handle_CommonRequest(object sender, Request<ActionType> req)
    {
    }

}
