/*
 * Keeps a single stack of call records, each an object array holding a function name followed by
 * its arguments. Records are kept only while EnviroParam.bStackTrace is true. Otherwise Push
 * stores nothing and Pop returns null. GetStack returns a copy in the same order, so callers can
 * inspect it without changing the live stack.
 */
using System.Collections;

public class SafeCallStack {
    private static object mLock = new object();
    private static volatile SafeCallStack mInstance = null;
    Stack mStack = new Stack();

    static SafeCallStack GetInstance() {
        // Locks on every call and creates the single instance the first time it is requested.
        lock (mLock) {
            if (mInstance == null) {
                mInstance = new SafeCallStack();
            }
        }
        return mInstance;
    }

    public static void Push(string funcname, params object[] os) {
        GetInstance()._Push(funcname, os);
    }

    public static object Pop() {
        return GetInstance()._Pop();
    }

    public static Stack GetStack() {
        return GetInstance()._GetStack();
    }

    void _Push(string funcname, params object[] os) {
        if (!EnviroParam.bStackTrace) {
            return;
        }
        // Example: Push("Load", 3, "a") stores ["Load", 3, "a"], with the name at index 0 and the
        // arguments shifted up by one.
        int parlen = os.Length + 1;
        object[] objs = new object[parlen];
        for (int i = 0; i < parlen; i++) {
            if (i == 0) {
                objs[i] = funcname;
            } else {
                objs[i] = os[i - 1];
            }
        }
        mStack.Push(objs);
    }

    object _Pop() {
        if (!EnviroParam.bStackTrace) {
            return null;
        }
        return mStack.Pop();
    }

    Stack _GetStack() {
        Stack bakStack = new Stack();
        if (mStack.Count > 0) {
            // ToArray lists the top first. If A, B, C were pushed, it gives [C, B, A], and pushing
            // from the last index back rebuilds A, B, C with C on top.
            object[] objs = mStack.ToArray();
            for (int i = objs.Length - 1; i >= 0; i--) {
                bakStack.Push(objs[i]);
            }
        }
        return bakStack;
    }
}
