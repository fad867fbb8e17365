/*
 * Bridges a native speech engine, reached through EagleMgr, to the app. Engine callbacks arrive as
 * integer codes in OnCmd and as text in OnString, and become VoiceInfo events for subscribers of
 * OnHandleVoice. Codes for listening start, end, silence, no match and volume each call a Send
 * method, which first moves a state machine and then raises the event. Command codes are unpacked
 * into fields, parsed into a VoiceInfo and forwarded as a request. Final recognised text, and
 * commands that arrive while the search window is open, go out through OnRequestSearchString
 * instead. Listening may be asked for before the engine reports load; the request is then held and
 * replayed after the load code.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Basic.StateMachine;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Snapshot;
using Assets.eagleeyes;

public class VoiceController : MonoBehaviour , VoiceControlInterface , EagleListener
{
        #region Define
        private const int capReady = 0x1;
        private const int soundReady = 0x2;
        private const int soundOn = 0x2;
        private const int soundOff = 0x3;
        private const int listenOffline = 0x4;
        private const int listenOnline = 0x5;
        private const int listenQuit = 0x6;
        private const int shouldSearch = 0x9;
        private const int checkSilence = 0xA;

        /// <summary>
        /// Engine event codes keep their kind in the top four bits. OnCmd masks origin with
        /// 0xF0000000 and compares the result with these, which leaves the low bits free for a
        /// payload: the volume for listenWave and the packed command fields for listenCmd.
        /// </summary>
        public const int listenStart = 0x40000000;
        public const int listenEnd = 0x50000000;	// End of voice input
        public const int listenWave = 0x60000000;
        public const int listenCmd = 0x70000000;
        public const int listenNoSound = 0x20000000;	// No voice input
        public const int listenNoMatch = 0x10000000;

        /// <summary>
        /// OnCmd compares these whole-value codes with == before masking, which works because their
        /// high bits are zero.
        /// </summary>
        public const int listenModuleCanBeUsedAndLoaded = 0x2;
        public const int listenServieHeartBeatOnLine = 0x5;

        /// <summary>
        /// A string from the engine that starts with this character is a final result; OnString
        /// strips the character and hands the rest to search.
        /// </summary>
        private const string FINALFLAGFIRSTCHAR = ":";
        private const float SERVICERECALLINTERNAL = 15.0f;

        public enum ENInternalNotifyType
        {
            closeWindow,
            voiceHelperWindowOpened,
            voiceHelperWindowClosed,
            voiceSearchWindowOpened,
            voiceSearchWindowClosed,
            undefined
        }
        /// <summary>
        /// Holds the last window notification passed to InternalNotifyVoice. While it is
        /// voiceSearchWindowOpened, SendCmd treats recognised commands as search text; any
        /// closeWindow notification overwrites it.
        /// </summary>
        private ENInternalNotifyType mInternalNotifyType = ENInternalNotifyType.undefined;
        #endregion

        #region VoiceController define
        public enum EVoiceState
        {
            ENServiceCreated,
            ENVoiceStart,
            ENVoiceSessionStart,
            ENListening,
            ENListeningEnd,
            ENRecognize,
            ENVoiceSessionEnd,
            ENVoiceEnd,
            ENServiceEnd,
            ENException,
        }

        public delegate void StateChanged( EVoiceState fromState, EVoiceState toState );
        public delegate void RequestSearchString( string query );

        /// <summary>
        /// OnHandleVoice and the public eHandleVoiceInfo both add to one delegate list, so
        /// subscribers through either one see the same events.
        /// </summary>
        public event EventHandler<VoiceInfo> OnHandleVoice
        {
            add { eHandleVoiceInfo += value; }
            remove { eHandleVoiceInfo -= value; }
        }
        public event EventHandler<VoiceInfo> eHandleVoiceInfo;

        /// <summary>
        /// Subscriptions are stored on mVoiceStateM itself rather than on this class.
        /// </summary>
        public event StateMachine<EVoiceState>.StateChanged OnStateChanged
        {
            add { mVoiceStateM.OnStateChanged += value; }
            remove { mVoiceStateM.OnStateChanged -= value; }
        }

        public event RequestSearchString OnRequestSearchString
        {
            add { eRequstSearhStringEvent += value; }
            remove { eRequstSearhStringEvent -= value; }
        }
        public event RequestSearchString eRequstSearhStringEvent;
        #endregion

        #region VoiceController member variable
        /// <summary>
        /// Set by the load code in OnCmd and never cleared here. It decides whether
        /// StartOnlineListening calls the engine now or defers, and whether resuming from pause
        /// restarts voice.
        /// </summary>
        private bool mStartVoice = false;
        /// <summary>
        /// Records that online listening was asked for before load, so that the load code schedules
        /// it.
        /// </summary>
        private bool mNeedListenOnLine = false;
        private bool mListeningStart = false;
        /// <summary>
        /// Holds Time.timeSinceLevelLoad at the last heartbeat code from the engine.
        /// </summary>
        private float mHeartBeatTime;
        private string statStr;
        private string dispStr;

        private CmdParserInterface mParser = new CmdParserV0();
        private VoiceCmdRequestSender mReqSender = new VoiceCmdRequestSender();

        private VoiceInfo mCurrVoiceInfo = new VoiceInfo();
        /// <summary>
        /// Pooled infos are used only for CloseListenWindow and ListenString events, and each is
        /// released as soon as the handlers return; the other events allocate a new VoiceInfo.
        /// </summary>
        private ObjectPool<VoiceInfo> mVoiceInfoPool;

        /// <summary>
        /// Begins in ENServiceCreated; the allowed moves are added in Start.
        /// </summary>
        public StateMachine<EVoiceState> mVoiceStateM = StateMachine<EVoiceState>.CreateStateMachineFromEnum( EVoiceState.ENServiceCreated );

        #endregion

        /// <summary>
        /// Builds the VoiceInfo pool and the transition table, asks the Android side for hot search
        /// words, and registers with EagleMgr for engine callbacks. Each table row names a state
        /// and the states it may move to. A move outside the row sends TransToOtherState into
        /// ENException, and from there ENServiceCreated, ENVoiceStart or ENVoiceSessionStart
        /// recover.
        /// </summary>
        public void Start()
        {
            // The callback clears an info, so a reused one carries no fields from its last event.
            mVoiceInfoPool = new ObjectPool<VoiceInfo>( (VoiceInfo ele) =>
                {
                    ele.Clear();
                } );

            // init state transition
            mVoiceStateM[EVoiceState.ENServiceCreated].To( EVoiceState.ENVoiceStart ).To( EVoiceState.ENVoiceEnd ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd );
            mVoiceStateM[EVoiceState.ENVoiceStart].To( EVoiceState.ENVoiceSessionStart ).To( EVoiceState.ENVoiceEnd ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd );
            mVoiceStateM[EVoiceState.ENVoiceSessionStart].To( EVoiceState.ENListening ).To( EVoiceState.ENVoiceSessionEnd ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd );
            mVoiceStateM[EVoiceState.ENListening].To( EVoiceState.ENRecognize ).To( EVoiceState.ENListeningEnd ).To( EVoiceState.ENVoiceSessionEnd ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd ).To( EVoiceState.ENListening);
            mVoiceStateM[EVoiceState.ENListeningEnd].To( EVoiceState.ENRecognize ).To( EVoiceState.ENListening).To( EVoiceState.ENVoiceSessionEnd ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd );
            mVoiceStateM[EVoiceState.ENRecognize].To( EVoiceState.ENVoiceSessionEnd ).To( EVoiceState.ENVoiceSessionStart ).To( EVoiceState.ENRecognize ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd ).To( EVoiceState.ENListening);
            mVoiceStateM[EVoiceState.ENVoiceSessionEnd].To( EVoiceState.ENVoiceEnd ).To( EVoiceState.ENVoiceSessionStart ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd );
            mVoiceStateM[EVoiceState.ENVoiceEnd].To( EVoiceState.ENServiceEnd ).To( EVoiceState.ENVoiceStart ).To( EVoiceState.ENException ).To( EVoiceState.ENServiceEnd );
            mVoiceStateM[EVoiceState.ENServiceEnd].To( EVoiceState.ENServiceCreated ).To( EVoiceState.ENException );
            mVoiceStateM[EVoiceState.ENException].To( EVoiceState.ENServiceCreated ).To( EVoiceState.ENVoiceStart ).To( EVoiceState.ENVoiceSessionStart ).To( EVoiceState.ENException );

            if( CheckAndroidEnv() )
            {
            }

            PullSugListFrom2D();

            EagleMgr.getInstance().addListener( this );
        }

        /// <summary>
        /// On pause, stops voice unless the machine is already idle (created, service ended or
        /// voice ended). On resume, restarts only if the engine had reported load, since before
        /// that OnCmd's load code starts voice itself.
        /// </summary>
        public void OnApplicationPause( bool pause )
        {
            if( pause )
            {
                if( mVoiceStateM != null )
                {
                    var curState = mVoiceStateM.CurrentStatePrimitive;
                    if( curState.State == EVoiceState.ENServiceCreated ||
                        curState.State == EVoiceState.ENServiceEnd ||
                       curState.State == EVoiceState.ENVoiceEnd )
                    {
                        return;
                    }
                }

                QuiteVoice();
            }
            else
            {
                if( !mStartVoice )
                {
                    return;
                }

                StartVoice();
            }
        }

        public ENInternalNotifyType GetNotifyType()
        {
            return mInternalNotifyType;
        }

        /// <summary>
        /// Stops voice before disposing the state machine, because QuiteVoice still moves it to
        /// ENVoiceEnd.
        /// </summary>
        public void OnDestroy()
        {
            QuiteVoice();

            if( mVoiceStateM != null )
            {
                mVoiceStateM.Dispose();
            }
        }

        #region VoiceControl interface
        public void RequestVoiceCommand()
        {
            // no implement
        }

        public void RequestVoiceString()
        {
            // no implement
        }

        /// <summary>
        /// Null or empty text is ignored rather than passed to the engine.
        /// </summary>
        public void Speak( string content )
        {
            if( String.IsNullOrEmpty( content ) )
            {
                return;
            }

            EagleMgr.getInstance().PlayVoice( content );
        }

        public void CheckSilence( int seconds )
        {
            // no implement
        }

        public void StartOnlineListening()
        {
            // mListeningStart guards against starting a second session while one is open;
            // QuitListening clears it, and so does the load notification for a deferred start.
            if( mListeningStart )
            {
                return;
            }

            // Before load, this move is outside the row for ENServiceCreated and lands in
            // ENException. The deferred call after load then goes from ENVoiceStart to
            // ENVoiceSessionStart.
            TransToOtherState( EVoiceState.ENVoiceSessionStart );

            mListeningStart = true;
            if( mStartVoice )
            {
                EagleMgr.getInstance().ListenVoice();
            }
            else
            {
                // The engine is not called yet; OnCmd's load code sees this flag and calls this
                // method again after two seconds.
                mNeedListenOnLine = true;
            }
        }

        public void StartOfflineListening()
        {
            // Unlike the online path, it neither checks nor sets mListeningStart, and it calls the
            // engine whether or not load was reported.
            TransToOtherState( EVoiceState.ENVoiceSessionStart );

            EagleMgr.getInstance().ListenVoice(); // online and offline are not distinguished
        }

        public void QuitListening()
        {
            // Only a session opened by StartOnlineListening is ended; otherwise the state and the
            // engine are left alone.
            if( !mListeningStart )
            {
                return;
            }
            mListeningStart = false;
            TransToOtherState( EVoiceState.ENVoiceSessionEnd );

            EagleMgr.getInstance().QuitListen();
        }

        #endregion// End for VoiceControlInterface

        /// <summary>
        /// Replays a scripted session through OnCmd and OnString without the engine; see
        /// VoiceTestCo.
        /// </summary>
        public void Test()
        {
            StartCoroutine( VoiceTestCo() );
        }

        #region Send
        /// <summary>
        /// Silence ends the session: the state moves to ENVoiceSessionEnd, subscribers get
        /// ListenNoSound, and then the listen window is told to close.
        /// </summary>
        private void SendNoSound()
        {
            TransToOtherState( EVoiceState.ENVoiceSessionEnd );

            if( eHandleVoiceInfo != null )
            {
                VoiceInfo voiceInfo = new VoiceInfo();
                voiceInfo.voice = VoiceInfo.EVoiceType.ListenNoSound;
                eHandleVoiceInfo( this, voiceInfo );
            }

            InternalNotifyVoice( ENInternalNotifyType.closeWindow );
        }

        /// <summary>
        /// Used both for the engine's no-match code and for final text. After the ListenNoMatch
        /// event, the last listened string is filtered by VoiceUtils and raised as a search query,
        /// but only when it is non-empty and someone subscribes.
        /// </summary>
        private void SendNoMatch()
        {
            TransToOtherState( EVoiceState.ENRecognize );

            if( eHandleVoiceInfo != null )
            {
                VoiceInfo voiceInfo = new VoiceInfo();
                voiceInfo.voice = VoiceInfo.EVoiceType.ListenNoMatch;
                eHandleVoiceInfo( this, voiceInfo );
            }

            if( !string.IsNullOrEmpty( mListenedString ) &&
               eRequstSearhStringEvent != null )
            {
                if( eRequstSearhStringEvent == null )
                {
                    InternalNotifyVoice( ENInternalNotifyType.closeWindow );
                }
                else
                {
                    bool mustFilter = false;
                    string filetedString = VoiceUtils.FilterQueryString( mListenedString, out mustFilter );
                    eRequstSearhStringEvent( filetedString );
                }
            }
        }

        /// <summary>
        /// Moves to ENListening for the engine's start of voice input before telling subscribers.
        /// </summary>
        private void SendStart()
        {
            TransToOtherState( EVoiceState.ENListening );

            if( eHandleVoiceInfo != null )
            {
                VoiceInfo voiceInfo = new VoiceInfo();
                voiceInfo.voice = VoiceInfo.EVoiceType.ListenStart;
                eHandleVoiceInfo( this, voiceInfo );
            }
        }

        /// <summary>
        /// Moves to ENListeningEnd, from which the table allows ENRecognize for the result that
        /// follows.
        /// </summary>
        private void SendEnd()
        {
            TransToOtherState( EVoiceState.ENListeningEnd );

            if( eHandleVoiceInfo != null )
            {
                VoiceInfo voiceInfo = new VoiceInfo();
                voiceInfo.voice = VoiceInfo.EVoiceType.ListenEnd;
                eHandleVoiceInfo( this, voiceInfo );
            }
        }

        /// <summary>
        /// Volume updates raise an event carrying the level but leave the state machine untouched.
        /// </summary>
        private void SendWave( int value )
        {
            if( eHandleVoiceInfo != null )
            {
                VoiceInfo voiceInfo = new VoiceInfo();
                voiceInfo.voice = VoiceInfo.EVoiceType.ListenWave;
                voiceInfo.value = value;
                eHandleVoiceInfo( this, voiceInfo );
            }
        }

        /// <summary>
        /// Turns decoded command fields into an action. If the search window is open, the result is
        /// handled as unmatched text for search instead.
        /// </summary>
        private void SendCmd( int mainCmd, int part, int firstSubCmd, int secondSubCmd )
        {
            if( mInternalNotifyType == ENInternalNotifyType.voiceSearchWindowOpened )
            {
                SendNoMatch();
                return;
            }

            // Assumes the parser returns an info; a null one makes the line after this throw.
            VoiceInfo svoiceInfo = mParser.GetVoiceCmdInfo( mainCmd, part, firstSubCmd, secondSubCmd );
            string scmdStr = svoiceInfo.voice + " cmd: " + svoiceInfo.command + " subject: " + svoiceInfo.subject
                + " action: " + svoiceInfo.action + " value: " + svoiceInfo.value
                ;

            // Codes the parser does not map to a command are dropped with no event and no state
            // change.
            if( svoiceInfo.voice != VoiceInfo.EVoiceType.ListenCmd )
            {
                return;
            }

            // The order is: state move, subscriber event, request to mReqSender, then the
            // close-window notification.
            TransToOtherState( EVoiceState.ENRecognize );
            if( eHandleVoiceInfo != null )
            {
                eHandleVoiceInfo( this, svoiceInfo );
            }

            mReqSender.SendRequestCmdV0( svoiceInfo );

            InternalNotifyVoice( ENInternalNotifyType.closeWindow );
        }

        /// <summary>
        /// Used on resume: moves to ENVoiceStart and registers for engine callbacks again.
        /// </summary>
        private void StartVoice()
        {
            TransToOtherState( EVoiceState.ENVoiceStart );
            EagleMgr.getInstance().addListener( this );
        }

        /// <summary>
        /// ENVoiceEnd is in the rows of ENServiceCreated, ENVoiceStart and ENVoiceSessionEnd only,
        /// so quitting from any other state, such as ENListening, ends in ENException.
        /// </summary>
        private void QuiteVoice()
        {
            TransToOtherState( EVoiceState.ENVoiceEnd );
            // The listener is removed only once the service has loaded; a pause before that leaves
            // it in place, as resuming then adds none.
            if( mStartVoice )
            {
                EagleMgr.getInstance().removeListener( this );
            }
        }
        #endregion

        /// <summary>
        /// CheckAndroidEnv always returns true, so this always asks the Android side, through
        /// AndroidProc, for hot search words; the list itself is filled only by
        /// UpdateHotSearchWord.
        /// </summary>
        private void PullSugListFrom2D()
        {
            if( CheckAndroidEnv() )
            {
                AndroidProc.Call_0( "requestHotSearchWord" );
            }
        }//End: PullSugListFrom2D

        /// <summary>
        /// Update the suggestsuing word for external call
        /// </summary>
        /// <param name="jsString"></param>
        public void UpdateHotSearchWord( string jsString )
        {
            // Only an array replaces the list; any other reply leaves it as it was.
            JsonData myJs = JsonMapper.ToObject( jsString );
            if( myJs.IsArray )
            {
                // An empty array clears the list, so the next GetSugList call asks for words
                // again.
                mSugStringList.Clear();
                IList hotWords = myJs as IList;
                foreach( JsonData curObj in hotWords )
                {
                    mSugStringList.Add( curObj.ToString() );
                }
            }
            else
            {
                // may empty array
            }
        }//End: UpdateHotSearchWord

        /// <summary>
        /// Returns the live list, not a copy. When it is empty a refresh is requested, but the list
        /// returned by this call stays empty until UpdateHotSearchWord runs.
        /// </summary>
        public List<string> GetSugList()
        {
            if( mSugStringList.Count == 0 )
            {
                PullSugListFrom2D();
            }

            return mSugStringList;
        }

        #region Internal notify mainscene
        /// <summary>
        /// Stores the notification type first, then acts on it. closeWindow raises
        /// CloseListenWindow with a pooled info. The opened and closed types send a report and tell
        /// MainSceneViewController, but only when the main scene is current. undefined does nothing
        /// beyond being stored.
        /// </summary>
        public void InternalNotifyVoice( ENInternalNotifyType notifyType )
        {
            mInternalNotifyType = notifyType;

            switch( notifyType )
            {
                case ENInternalNotifyType.closeWindow:
                    if( eHandleVoiceInfo != null )
                    {
                        VoiceInfo voiceInfo = mVoiceInfoPool.Get();
                        voiceInfo.voice = VoiceInfo.EVoiceType.CloseListenWindow;
                        eHandleVoiceInfo( this, voiceInfo );
                        mVoiceInfoPool.Release( voiceInfo );
                    }
                    break;

                // notify VoiceHelperMgr reporting
                case ENInternalNotifyType.voiceHelperWindowOpened:
                case ENInternalNotifyType.voiceSearchWindowOpened:
                    ReportVoiceHelper.VoiceReport( ReportVoiceHelper.ENVoiceKey.voiceHelperBeCalled, (int)ReportVoiceHelper.ENVoiceHelperBeCalledSubkey.voiceHelperCalled );

                    if( SceneSwitcher.SceneEnum.EnMainScene == VRPresenter.Instance.mSceneSwitcher.GetCurrentScene() )
                    {
                        MainSceneViewController.Instance.VoiceControllerNotifyVoiceWindowOpened( true );
                    }

                    break;

                case ENInternalNotifyType.voiceHelperWindowClosed:
                case ENInternalNotifyType.voiceSearchWindowClosed:

                    ReportVoiceHelper.VoiceReport( ReportVoiceHelper.ENVoiceKey.voiceHelperBeClosed, (int)ReportVoiceHelper.ENVoiceHelperBeClosedSubKey.voiceHelperClosed );

                    if( SceneSwitcher.SceneEnum.EnMainScene == VRPresenter.Instance.mSceneSwitcher.GetCurrentScene() )
                    {
                        MainSceneViewController.Instance.VoiceControllerNotifyVoiceWindowClosed( true );
                    }

                    break;
            }
        }
        #endregion


        #region Test
         
        /// <summary>
        /// Each call matches a packed listenCmd code; for example, the first call equals OnCmd
        /// receiving 0x72410200.
        /// </summary>
        private void TestParser()
        {
            SendCmd( 9, 1, 2, 0 );
            SendCmd( 3, 2, 2, 2 );
            SendCmd( 9, 1, 1, 0 );
            SendCmd( 3, 2, 1, 2 );
        }


        private void TestString()
        {
            OnString( "Hello World" );
        }

        private void TestSpeak()
        {
            Speak( "一江春水向东流" );
        }


        /// <summary>
        /// Raises a hand-built brightness-increase info straight to subscribers, skipping the
        /// parser, the state machine and the request sender.
        /// </summary>
        private void TestSendCmd()
        {
            VoiceInfo voiceInfo = new VoiceInfo();
            voiceInfo.voice = VoiceInfo.EVoiceType.ListenEnd;
            voiceInfo.command = VoiceInfo.ECmdType.Bright;
            voiceInfo.subject = VoiceInfo.ESubject.Bright;	// Brightness adjustment
            voiceInfo.action = VoiceInfo.EAction.Increase;	// Brightness +

            eHandleVoiceInfo( this, voiceInfo );
        } 
         
        #endregion

        #region Helper
        bool CheckAndroidEnv()
        {
            return true;
        }

        /// <summary>
        /// Trans from other state
        /// </summary>
        /// <param name="state"></param>
        private bool TransToOtherState( EVoiceState state )
        {
            // Returns true only when the move is in the current state's row; a missing state
            // machine or current state returns false with no move.
            if( mVoiceStateM == null ) return false;
            StatePrimitive<EVoiceState> curState = mVoiceStateM.CurrentStatePrimitive;
                
            if( curState == null) return false;

            // A disallowed move is not ignored: the machine goes to ENException and false is
            // returned, while the callers here ignore the result and carry on.
            if( !curState.Can( state ) )
            {
                curState.TransTo( EVoiceState.ENException );
            }
            else
            {
                curState.TransTo( state );
                return true;
            }

            return false;
        }// End: TransToOtherState
        #endregion

        /// <summary>
        /// Timeline: load code at 2 s, online listening at 2.5 s, listen start and partial text
        /// from 3.5 s, end at 7 s, no match at 8 s and quit at 9 s. Because load comes first,
        /// StartOnlineListening calls the engine directly instead of deferring.
        /// </summary>
        IEnumerator VoiceTestCo()
        {
            yield return new WaitForSeconds( 2.0f );
            OnCmd( listenModuleCanBeUsedAndLoaded );
            yield return new WaitForSeconds( 0.5f );

            StartOnlineListening();

            yield return new WaitForSeconds( 1.0f );

            OnCmd( listenStart );
            OnString( "nihao" );
            yield return new WaitForSeconds( 1.5f );
            OnString( " a" );
            yield return new WaitForSeconds( 2.0f );
            OnCmd( listenEnd );
            yield return new WaitForSeconds( 1.0f );
            OnCmd( listenNoMatch );
            yield return new WaitForSeconds( 1.0f );
            QuitListening();

            yield break;
        }


        //----------------------------------------unity android jcmd-----------------------------------

        public void OnCmd( int origin )
        {
            // Load notification: voice starts and any listening requested before load is started
            // after a delay. The listener is registered already (Start), and this runs inside
            // EagleMgr's loop over its listeners, so only the state moves here.
            if( origin == listenModuleCanBeUsedAndLoaded )
            {
                TransToOtherState( EVoiceState.ENVoiceStart );
                // StartOnlineListening checks it to choose between listening now or deferring
                // until this notification.
                mStartVoice = true;

                if( mNeedListenOnLine )
                {
                    // The deferred call must pass StartOnlineListening's guard.
                    mListeningStart = false;
                    Invoke( "StartOnlineListening", 2.0f );
                }

            }// Eagleeyes initialize complete
            else if( origin == listenServieHeartBeatOnLine )
            {
                mHeartBeatTime = Time.timeSinceLevelLoad;
            }
            else if( ( origin & 0xF0000000 ) > 0 )
            {
                // The masked value is compared with the listen constants and Notify.NO_PERMISSION;
                // codes with no case change nothing.
                switch( ( origin & 0xF0000000 ) )
                {
                    case listenNoMatch:
                        statStr = "没有网络";
                        SendNoMatch();
                        break;
                    case listenNoSound:
                        statStr = "没有声音";
                        SendNoSound();
                        break;
                    // A permission error only sets the status text; no event or state move
                    // follows.
                    case Notify.NO_PERMISSION:
                        statStr = "没有权限";
                        break;
                    case listenStart:
                        statStr = "开始监听";
                        SendStart();
                        break;
                    case listenEnd:
                        statStr = "监听结束";
                        SendEnd();
                        break;
                    case listenWave:
                        // The low 16 bits carry the volume; for example, 0x60000030 gives 48.
                        int value = origin & 0XFFFF;
                        SendWave( value );
                        statStr = "音量大小 " + value;
                        break;
                    // The packed layout, from the low end, is: bits 0 to 7 second sub-command, 8
                    // to 15 first sub-command, 16 to 21 part, 22 to 27 main command. For
                    // 0x72410200 that gives main 9, part 1, first sub 2 and second sub 0, which is
                    // the first call in TestParser.
                    case listenCmd:
                        // 翻译cmd，转发cmd
                        int subCmd2 = origin & 0XFF;
                        origin >>= 0x8;
                        int subCmd1 = origin & 0XFF;
                        origin >>= 0x8;
                        int part = origin & 0X3F;
                        origin >>= 0X6;
                        int mainCmd = origin & 0X3F;
                        SendCmd( mainCmd, part, subCmd1, subCmd2 );

                        // Set after every command code; OnString clears it when a final string
                        // arrives.
                        VoiceControlInfo.bSpecialCmd = true;
                        break;
                    default:
                        break;
                }
            }


            if( statStr != null )
            {
            }

        }// End: OnCmd

        /// <summary>
        /// Holds the last text from the engine, with any final flag stripped; SendNoMatch reads it
        /// as the search query.
        /// </summary>
        private string mListenedString; // record the last string

        /// <summary>
        /// When OnHandleVoice has no subscribers nothing happens, and the text is not even
        /// recorded.
        /// </summary>
        public void OnString( string str )
        {
            if( eHandleVoiceInfo != null )
            {
                VoiceInfo voiceInfo = mVoiceInfoPool.Get();

                // A final result such as ':nihao' becomes 'nihao'. It is stored before SendNoMatch
                // so the search uses it, and the search is raised before subscribers get the
                // ListenString event with the same text.
                if( str.StartsWith( FINALFLAGFIRSTCHAR ) )
                {
                    str = str.Substring( 1 );
                    mListenedString = str;

                    Snapshot.VoiceControlInfo.bSpecialCmd = false;
                    SendNoMatch();
                }

                voiceInfo.voice = VoiceInfo.EVoiceType.ListenString;
                voiceInfo.str = str;
                eHandleVoiceInfo( this, voiceInfo );
                mListenedString = str;

                mVoiceInfoPool.Release( voiceInfo );
            }
        }

        /// <summary>
        /// Raw audio data from the engine is ignored.
        /// </summary>
        public void OnData( byte[] data )
        {

        }

        //-----------------------------------Suggest sting pull from 2D------------------------
        List<string> mSugStringList = new List<string>();
}
