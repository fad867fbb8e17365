/*
 * Extends CommonPresenter so one behaviour handles requests of two action types, each routed to
 * its own Handle_CommonRequest overload.
 */
using UnityEngine;


public class CommonPresenter2<ActionType2, ActionType>: CommonPresenter<ActionType>
{
    protected override void Common_HandleRequest (object sender, RequestArgs req)
    {
        // The base check runs first, so an ActionType request reaches its handler before the
        // ActionType2 test.
        base.Common_HandleRequest(sender, req);

        System.Type[] types = req.GetType().GetGenericArguments();
        if (types.Length < 1 || types[0] != typeof(ActionType2))
        {
            return;
        }

        Request<ActionType2> request = (Request<ActionType2>)req;

        SafeProc.Call(new SafeProc.Fn2<object, Request<ActionType2>>(Handle_CommonRequest), sender, request);
    }

    public virtual void Handle_CommonRequest(object sender, Request<ActionType2> req)
    {
    }

}
