/*
 * Routes Unity lifecycle messages through SafeProc.Call in two layers. Each message calls a
 * protected virtual Common_ method, which calls the matching public virtual Handle_Common_ hook,
 * empty here. Subclasses override a Handle_ hook to add work, or override a Common_ method to
 * change what happens around the hook, as CommonPresenter does. Awake maps to Init and OnDestroy
 * maps to UnInit.
 */
using UnityEngine;


public class CommonBehaviour : MonoBehaviour 
{
    void Awake()
    {
        SafeProc.Call(new SafeProc.Fn(Common_Init));
    }

    void Start()
    {
        SafeProc.Call(new SafeProc.Fn(Common_Start));
    }

    void OnEnable()
    {
        SafeProc.Call(new SafeProc.Fn(Common_OnEnable));
    }

    void OnDisable()
    {
        SafeProc.Call(new SafeProc.Fn(Common_OnDisable));
    }

    void OnApplicationPause(bool pause)
    {
        SafeProc.Call(new SafeProc.Fn1<bool>(Common_OnApplicationPause), pause);
    }

    void OnDestroy()
    {
        SafeProc.Call(new SafeProc.Fn(Common_UnInit));
    }


    protected virtual void Common_Init()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_Init));
    }

    protected virtual void Common_UnInit()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_UnInit));
    }

    protected virtual void Common_Start()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_Start));
    }

    /// <summary>
    /// No Unity message in this class calls Common_Update or Common_OnGUI, so their hooks run only
    /// when something invokes them directly.
    /// </summary>
    protected virtual void Common_Update()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_Update));
    }

    protected virtual void Common_OnGUI()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_OnGUI));
    }

    protected virtual void Common_OnEnable()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_OnEnable));
    }

    protected virtual void Common_OnDisable()
    {
        SafeProc.Call(new SafeProc.Fn(Handle_Common_OnDisable));
    }

    protected virtual void Common_OnApplicationPause(bool pause)
    {
        SafeProc.Call(new SafeProc.Fn1<bool>(Handle_Common_OnApplicationPause), pause);
    }


    /// <summary>
    /// An override of a Common_ method that does not call its Handle_ hook stops that hook from
    /// running.
    /// </summary>
    public virtual void Handle_Common_Init()
    {
    }

    public virtual void Handle_Common_UnInit()
    {
    }

    public virtual void Handle_Common_Start()
    {
    }

    public virtual void Handle_Common_Update()
    {
    }

    public virtual void Handle_Common_OnGUI()
    {
    }

    public virtual void Handle_Common_OnEnable()
    {
    }

    public virtual void Handle_Common_OnDisable()
    {
    }

    public virtual void Handle_Common_OnApplicationPause(bool pause)
    {
    }
}
