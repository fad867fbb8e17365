/*
 * Gives event arguments that carry a sequential taskId, an optional msg, and in the generic
 * subclasses an action value plus optional data. Every constructor path ends in the parameterless
 * base constructor or the msg one, so each instance takes the next counter value.
 */
using System;

/// <summary>
/// 传递请求结构
/// </summary>
public class RequestArgs : EventArgs {
    public readonly int taskId;
    public string msg { get; set; }
    /// <summary>
    /// Shared by every RequestArgs and derived instance: the first one created gets taskId 0, the
    /// next 1, and so on.
    /// </summary>
    static private int requestCount = 0;

    public RequestArgs() {
        taskId = requestCount++;
    }

    public RequestArgs(string msgInfo) {
        taskId = requestCount++;
        msg = msgInfo;
    }
}

public class Request<T> : RequestArgs {
    public readonly T action;

    /// <summary>
    /// Chains implicitly to RequestArgs(), so the instance still draws a taskId.
    /// </summary>
    public Request(T actionType) {
        action = actionType;
    }

    public Request(T actionType, string msgInfo) {
        action = actionType;
        this.msg = msgInfo;
    }
}

public class Request<T, D> : Request<T> {
    public readonly D data;

    public Request(T actionType, D actionData) : base(actionType) {
        data = actionData;
    }

    public Request(T actionType, D actionData, string msgInfo) : base(actionType, msgInfo) {
        this.data = actionData;
        this.msg = msgInfo;
    }
}
