/*
 * Bridges Unity to a native Android voice engine. The first EagleMgr.getInstance call builds the
 * singleton, whose AndroidListener registers itself as the Java callback and starts the native
 * manager on the current activity. Native callbacks (an int command, a string or a byte array)
 * come back through that proxy into EagleMgr's static actions, which hand the value to every
 * registered EagleListener. Outgoing requests are either integer codes from Instructions sent
 * through control, or "prefix:path" strings sent through the private MsgControl.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.eagleeyes
{
    public class AndroidListener: AndroidJavaProxy
    {
        private AndroidJavaObject handMgr;
        private AndroidJavaObject currentActivity;

        /// <summary>
        /// Registers itself with setCallback before calling start, so the native manager already
        /// has a target when it begins reporting.
        /// </summary>
        public AndroidListener() : base("com.baidu.sw.eagleeyes.EagleCallback")  
        {
            //获取当前的 Activity
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // currentActivity is the activity Unity runs in; the native manager is started on it.
            currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass eagleMgr = new AndroidJavaClass
                ("com.baidu.sw.eagleeyes.EagleEyesMgr");
            handMgr = eagleMgr.CallStatic<AndroidJavaObject>("getInstance");
            handMgr.Call("setCallback", this);
            handMgr.Call("start", currentActivity);    
        }  

        public void stop()
        {
            handMgr.Call("stop");
        }

        public void showToast(string content)
        {
            handMgr.Call("showToast", content);
        }

        //===================================// 

        //native callback
        private void callback(int cmd)
        {
            // AndroidJavaProxy routes Java interface calls to these methods by name, so they must
            // keep the names of the Java callback methods even though nothing in C# calls them.
            EagleMgr.CmdAction(cmd);
        }

        private void passmsg(string msg)
        {
            EagleMgr.StrAction(msg);
        }

        private void receive(byte[] data)
        {
            // The same array instance is handed to every listener, so a listener that changes it
            // changes what later listeners see.
            EagleMgr.DataAction(data);
        }

        //to native
        public void control(int cmd)
        {
            handMgr.Call("control", cmd);
        }

        public void msg(String str)
        {
            handMgr.Call("msg", str);
        }
    }

    /// <summary>
    /// Integer commands that EagleMgr.control passes to native unchanged; each constant has a
    /// distinct value.
    /// </summary>
    internal class Instructions
    {
        //EagleEyes instrusctions（to native）
        public const int START_VOICE = 2;//启动语音控制
        public const int STOP_VOICE = 3;//关闭语音控制

        public const int LISTEN_CYCLE = 4;//一语一回模式
        public const int USE_VOICE = 5;//开启语音结果
        public const int USE_GUANGDONG = 7;//开启粤语模式
        public const int QUIT_VOICE = 6;//关闭语音监听

        public const int USE_ENGLISH = 15;//切换为English
        public const int USE_DEFAULT = 16;//切换为默认

        public const int CAP_ON = 0;
        public const int CAP_OFF = 1;
        public const int USE_LOUD = 21;
        public const int USE_TOGETHER = 22;

        public const int RESULT_INSTANT = 17;
    }

    internal class Notify
    {
        public const int CAP_READY = 1;
        public const int NO_CAP = 3;
        public const int VOICE_READY = 2;
        public const int NO_VOICE = 4;

        //error一类错误
        public const int NO_NET = 0x10000000;
        public const int NO_SOUND = 0x20000000;
        public const int NO_PERMISSION = 0x30000000;

        //event
        public const int LISTEN_START = 0x40000000;
        public const int LISTEN_END = 0x50000000;
        public const int LISTEN_WAVE = 0x60000000;

        /// <summary>
        /// ANDing with this clears the top four bits used by the error and event kinds: 0x60000005
        /// &amp; EAGLE_MASK gives 5, while 0x60000005 &amp; ~EAGLE_MASK gives LISTEN_WAVE.
        /// </summary>
        public const int EAGLE_MASK  = 0x0fffffff;
    }

    //Manager语音接口
    internal class EagleMgr
    {
        /// <summary>
        /// Delegate types named only by the MonoPInvokeCallback attributes below.
        /// </summary>
        private delegate void CmdCallback(int cmd);
        private delegate void StrCallback(string str);
        private delegate void DataCallback(byte[] data);

        //监听列表
        private List<EagleListener> receivers;
        //Android语音桥接
        private AndroidListener androider;

        private static EagleMgr singleton;
        //单例构造时，初始化Android桥接
        private EagleMgr()
        {
            receivers = new List<EagleListener>();
            // Creating the bridge immediately starts the native engine, so the first getInstance
            // call is what starts voice input.
            androider = new AndroidListener();
        }
        /// <summary>
        /// Used only as the lock target in getInstance.
        /// </summary>
        private static UnityEngine.Object mtx = new UnityEngine.Object();

        //遍历receivers
        [AOT.MonoPInvokeCallback(typeof(CmdCallback))]
        public static void CmdAction(int cmd)
        {
            // The ready notice (VOICE_READY, the value of START_VOICE) is answered with START_VOICE
            // and then passed to the listeners like any other code.
            if(cmd == Instructions.START_VOICE) {
                getInstance().control(Instructions.START_VOICE);
            }
            // Listeners run in the order they were added. A handler must not call addListener or
            // removeListener, because changing a List during foreach throws
            // InvalidOperationException.
            foreach(EagleListener handler in getInstance().receivers)
                handler.OnCmd(cmd);
        }
        [AOT.MonoPInvokeCallback(typeof(StrCallback))]
        public static void StrAction(string str)
        {
            foreach(EagleListener handler in getInstance().receivers)
                handler.OnString(str);
        }
        [AOT.MonoPInvokeCallback(typeof(DataCallback))]
        public static void DataAction(byte[] data)
        {
            foreach(EagleListener handler in getInstance().receivers)
                handler.OnData(data);
        }

        //単例
        public static EagleMgr getInstance()
        {
            // Double-checked locking: the outer test skips the lock once the singleton exists, and
            // the inner test keeps two threads from both constructing it.
            if(singleton == null)
                lock(mtx)
                    if(singleton == null) singleton = new EagleMgr();
            return singleton;
        }
        //释放Android桥接语音
        public void release()
        {
            // Only stops the native manager. The singleton stays set, so a later getInstance
            // returns this same instance without starting the engine again.
            androider.stop();
        }
        public void control(int cmd)
        {
            androider.control(cmd);
        }
        private void MsgControl(string msg)
        {
            androider.msg(msg);
        }

        //监听器管理
        public void addListener(EagleListener listener)
        {
            // Duplicates are allowed: a listener added twice gets every callback twice, and each
            // removeListener call drops one entry.
            receivers.Add(listener);
        }
        public void removeListener(EagleListener listener)
        {
            receivers.Remove(listener);
        }

        //更改识别引擎为文件识别
        //需所有识别完成才能engine
        public void ListenWithPath(String str)
        {
            // Sends the string "savein:" followed by the path; for example, "/a.pcm" becomes
            // "savein:/a.pcm". The other path methods follow the same prefix pattern.
            MsgControl("savein:" + str);
        }

        public void SavePath(String str)
        {
            MsgControl("record:" + str);
        }

        //识别文件后需确认回收
        public void ConfirmFile(String str)
        {
            MsgControl("confirm:" + str);
        }
        public void PlayVoice(String str)
        {
            MsgControl("play:" + str);
        }
        
        //切换
        public void UseEnglish()
        {
            // These language switches each send one Instructions code: 15, 16 or 7.
            control(Instructions.USE_ENGLISH);
        }
        public void UseDefault()
        {
            control(Instructions.USE_DEFAULT);
        }
        public void UseGuandong()
        {
            control(Instructions.USE_GUANGDONG);
        }


        //模式切换
        public void ListenVoice()
        {
            
            control(Instructions.USE_VOICE);
        }
        public void ListenCycle()
        {
            control(Instructions.LISTEN_CYCLE);
        }

        //回调结果
        public void ResultInstant()
        {
            control(Instructions.RESULT_INSTANT);
        }

        public void QuitListen()
        {
            // Sends QUIT_VOICE (6), which is a different code from STOP_VOICE (3).
            control(Instructions.QUIT_VOICE);
        }
    }
}
