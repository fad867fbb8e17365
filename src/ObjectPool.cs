/*
 * Pools instances of T on a stack so they can be reused. Get pops a stored instance or creates one
 * with new T(). Release runs the optional callback and then stores the element. ClearPool and
 * Dispose pop every stored element and run the callback on each.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

#pragma warning disable 0414

public class ObjectPool<T> : IDisposable where T : new() {
    private readonly Stack<T> mStack = new Stack<T>();
    private readonly UnityAction<T> mActionOnRelease;

    public ObjectPool(UnityAction<T> actionOnRelease = null) {
        mActionOnRelease = actionOnRelease;
    }

    public int PoolReservedSize {
        get { return mStack.Count; }
    }

    public T Get() {
        // An empty pool never fails; it allocates a new instance instead.
        return mStack.Count == 0 ? new T() : mStack.Pop();
    }

    public void Release(T element) {
        // A null element is ignored, so it never enters the stack or reaches the callback.
        if (element == null) {
            return;
        }
        if (mActionOnRelease != null) {
            mActionOnRelease(element);
        }
        mStack.Push(element);
    }

    public void ClearPool() {
        int size = mStack.Count;
        T element = default(T);
        // The count is captured first, and the loop pops exactly that many elements, leaving the
        // stack empty.
        while (size-- > 0) {
            element = mStack.Pop();
            if (mActionOnRelease != null) {
                mActionOnRelease(element);
            }
        }
    }

    public void Dispose() {
        ClearPool();
    }
}
