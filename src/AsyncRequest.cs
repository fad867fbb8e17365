/*
 * Fetches one URL's text per Load call with its own WWW coroutine and passes custom, isDone, text
 * and error to eventHandleRequestFinish when the request ends. Requests run independently, so
 * replies may arrive in any order and are matched back by custom.
 */
using UnityEngine;
using System.Collections;

public class AsyncRequest : MonoBehaviour {
    public delegate void EventHandleRequestFinish(int custom, bool isDone, string text, string error);
    public EventHandleRequestFinish eventHandleRequestFinish;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

    public void Load(string url, int custom) {
        StartCoroutine(Request(url, custom));
    }

    IEnumerator Request(string url, int custom) {
        WWW www = new WWW(url);
        yield return www;
        if (eventHandleRequestFinish != null) {
            eventHandleRequestFinish(custom, www.isDone, www.text, www.error);
        }
        www.Dispose();
    }
}
