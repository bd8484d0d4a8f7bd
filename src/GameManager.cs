/*
 * Central singleton for app-wide services. It pauses and resumes play through Time.timeScale,
 * keeps a keyed list of lock-screen overlays that block input during network or ad transitions,
 * and builds system, error, maintenance and update popups on the top canvas. Error popups lead
 * into GoBackToTitle or GoBackToIntro, which reset state and reload scenes through coroutines on
 * this component. GetNoticeInfo fills noticeQueue with server notices and ShowNotice later drains
 * them one by one. GameManagerCreator adds a GameManager to a scene that has none, and ScenePack
 * pairs a scene type with two untyped arguments.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;

using Galrelor;
using Galrelor.HTTP;
using Galrelor.UI;
using Galrelor.Save;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance = null;
    /// <summary>
    /// Lazily creates the singleton. AddComponent runs Awake at once on the new active object, and
    /// Awake assigns _instance, so the getter returns that new component in the same call.
    /// </summary>
    public static GameManager instance { 
        get {
            if( _instance == null )
            {
                GameObject obj = new GameObject("GameManager");
                obj.AddComponent<GameManager>();
            }

            return _instance; 
        }
    }
    /// <summary>
    /// Lets callers test for the singleton without the side effect of creating one, unlike the
    /// instance getter.
    /// </summary>
    public static bool instanceEnabled
    {
        get { return ( _instance != null ); }
    }

    public bool isPlaying;
    public bool isGamePause;
    /// <summary>
    /// Set by code outside this class before an ad takes focus. OnApplicationPause turns it into
    /// resumeByAds so the matching resume can release the "ads_lock" overlay.
    /// </summary>
    public bool pauseByAds;
    public bool resumeByAds;

    // 게임 모드
    public enum GAME_MODE
    {
        STORY = 0, MAX
    }
    public Queue<HttpData_NoticeData> noticeQueue;

    /// <summary>
    /// Every lock overlay currently on screen, matched by key. A null key is allowed, and several
    /// null-keyed overlays can stack because the duplicate check skips null keys.
    /// </summary>
    private List<LockScreen> lockScreen = new List<LockScreen>();
    public GAME_MODE gameMode = GAME_MODE.STORY;
    public bool enterFromMain = true;

    private DateTime pauseDate;
    private GameObject prefBatch = null;
    /// <summary>
    /// Used to convert centimetres to inches for the DPI-based drag threshold.
    /// </summary>
    private const float inchToCm = 2.54f;
    [SerializeField] private float dragThresholdCM = 0.5f;   // Depends on your average fingertip size and how easily you want to allow for movement when tapping

    //iPhoneX 여부
    public bool iPhoneX;

#region Option
    public GameOptions _options = null;
#endregion

    private GameObject yesOrNoPopup;

    /// <summary>
    /// Lazily creates GameOptions on first access, so callers never see null here even though the
    /// serialized _options field may be null.
    /// </summary>
    public GameOptions options
    {
        get 
        {
            if( _options == null )
            {
                _options = new GameOptions();
            }
            return _options;
        }
    }

    #region MonoBehaviour Functions
    void Awake()
    {
        _instance = this;
        // targetFrameRate is ignored while vSync is on, so vSync is disabled to make the 60 fps
        // cap take effect.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
        
        //Init Notification
        SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
    }
    #endregion

    /// <summary>
    /// A call that asks for the state already in effect does nothing. Pausing sets the flag and
    /// freezes time at once. Resuming with the count animation leaves isGamePause and timeScale as
    /// they are and hands the resume to PlayManager.instance.CountGame. Resuming without it
    /// restores time directly, the same way UnsetPause does.
    /// </summary>
    public void pauseAni(bool isPause, bool showCountAni = true)
    {
        if( isGamePause == isPause )
        {
            return;
        }

        if( isPause == true )
        {
            isGamePause = isPause;
            Time.timeScale = 0.0f;
            return;
        }

        if( showCountAni == true )
        {
            PlayManager.instance.CountGame();
        }
        else
        {
            isGamePause = false;
            Time.timeScale = 1.0f;
            // Resets the open-panel counter so later popup logic does not treat stale panels as
            // still open.
            PopupUtil.panelCount = 0;
        }
    }

    /// <summary>
    /// The URL is opened before quitting so the request is issued while the app is still running.
    /// </summary>
    public void QuitAppAndGoUrl(string _url)
    {
        Application.OpenURL(_url);
        Application.Quit();
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    public void UnsetPause()
    {
        isGamePause = false;
        Time.timeScale = 1.0f;
        PopupUtil.panelCount = 0;
    }

    /// <summary>
    /// Caches the "Batch" prefab after the first successful load, then creates a new instance on
    /// every call. Returns false when the prefab cannot be loaded or instantiation yields null.
    /// </summary>
    public bool LoadBatchProcess()
    {
        if( prefBatch == null )
        {
            prefBatch = ResourceTrey.ResourceTrey.Load<GameObject>("Batch");
        }

        if( prefBatch != null )
        {
            GameObject batch = GameObject.Instantiate( prefBatch ) as GameObject;
            if( batch != null )
            {
                batch.name = "Batch Process";
                return true;
            }
            else
                return false;
        }
        return false;
    }

    /// <summary>
    /// Same keyed add and remove logic as LockScreen, but with the "NetworkLockScreen" prefab. Both
    /// methods share one list, so a key already used by either kind blocks a second overlay under
    /// that key.
    /// </summary>
    public void NetworkLockScreen( bool isOn, string _key = null)
    {
        if (isOn)
        {
            if (lockScreen.Count > 0)
            {
                for (int i = 0; i < lockScreen.Count; ++i)
                {
                    // A non-null key that is already present makes the call a no-op, which keeps
                    // repeated requests for one operation from stacking overlays.
                    if (lockScreen[i].key != null && lockScreen[i].key == _key)
                        return;
                }
            }

            GameObject prefab = ResourceTrey.ResourceTrey.Load<GameObject>("NetworkLockScreen");
            if (prefab != null)
            {
                GameObject lockscreen = GameObject.Instantiate(prefab);

                LockScreen lockScreen = lockscreen.GetComponent<LockScreen>();
                lockScreen.key = _key;

                this.lockScreen.Add(lockScreen);
            }
        }
        else
        {
            if (lockScreen != null)
            {
                // Iterates backwards so removing an entry does not shift the indices still to be
                // visited. Passing null unlocks every null-keyed overlay.
                for( int i = lockScreen.Count - 1; i >= 0; -- i )
                {
                    if( lockScreen[ i ].key == _key )
                    {
                        LockScreen screen = lockScreen[ i ];
                        // The entry is dropped from the list only when the overlay's UnLock
                        // reports success. Otherwise it stays tracked and still counts for
                        // IsScreenLocked.
                        if( screen.UnLock(_key) == true )
                        {
                            lockScreen.Remove( screen );
                        }
                    }
                }
            }
        }
    }

    public void LockScreen(bool isOn, string _key = null)
    {
        if (isOn)
        {
            if (lockScreen.Count > 0)
            {
                for (int i = 0; i < lockScreen.Count; ++i)
                {
                    if (lockScreen[i].key != null && lockScreen[i].key == _key)
                        return;
                }
            }

            GameObject prefab = ResourceTrey.ResourceTrey.Load<GameObject>("LockScreen");
            if (prefab != null)
            {
                GameObject lockscreen = GameObject.Instantiate(prefab);

                LockScreen lockScreen = lockscreen.GetComponent<LockScreen>();
                lockScreen.key = _key;

                this.lockScreen.Add(lockScreen);
            }
        }
        else
        {
            if (lockScreen != null)
            {
                for( int i = lockScreen.Count - 1; i >= 0; -- i )
                {
                    if( lockScreen[ i ].key == _key )
                    {
                        LockScreen screen = lockScreen[ i ];
                        if( screen.UnLock(_key) == true )
                        {
                            lockScreen.Remove( screen );
                        }
                    }
                }
            }
        }
    }

    public void LockScreenDelay(bool isOn, float delayTime, string _key = null)
    {
        StartCoroutine(LockScreenDelayCoroutine(isOn, delayTime, _key));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 (set by pauseAni) the delay
    /// does not run out.
    /// </summary>
    public IEnumerator LockScreenDelayCoroutine( bool isOn, float delayTime, string _key = null )
    {
        yield return new WaitForSeconds( delayTime );
        LockScreen( isOn, _key );
    }

    /// <summary>
    /// Destroys every tracked overlay outright, without calling UnLock, and starts a fresh list. It
    /// is used before error, maintenance and update popups so nothing covers them.
    /// </summary>
    public void LockScreenClear()
    {  
        for (int i = 0; i < lockScreen.Count; i++)
        {
            if (lockScreen[i].gameObject != null)
                Destroy(lockScreen[i].gameObject);
        }

        lockScreen = new List<LockScreen>();
    }

    public bool IsScreenLocked()
    {
        return lockScreen != null && lockScreen.Count > 0;
    }

    /// <summary>
    /// Reports whether an overlay with exactly this key is tracked. A null key matches overlays
    /// created without a key.
    /// </summary>
    public bool IsScreenLocked(string key)
    {
        if (lockScreen != null)
        {
            for (int i = 0; i < lockScreen.Count; ++i)
            {
                if (lockScreen[i].key == key)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The optional handler is attached to the popup's SystemMessagePanel and is left to that panel
    /// to call.
    /// </summary>
    public void LoadSystemPopup( string message, Action _completeHandler = null )
    {
        AudioManager.instance.Play("SOUND_EF_SYSTEMPOPUP");
        GameObject prefab = ResourceTrey.ResourceTrey.Load<GameObject>("UI/Panel_System_Message");
        if (prefab != null)
        {
            GameObject popup = PopupUtil.LoadPopup(prefab, message);
            Util.SetTopCanvas(popup);
            if (_completeHandler != null)
            {
                popup.GetComponent<SystemMessagePanel>().completeHandler = _completeHandler;
            }
        }
    }

    public void LoadYesOrNoPopup( string title, string message, Action _yesHandler, Action<CommonPopup> _noHandler )
    {
        AudioManager.instance.Play("SOUND_EF_SYSTEMPOPUP");
        // The yes callback reads the yesOrNoPopup field when it is clicked, not when it is
        // created, so it closes whichever popup the field holds at that time. The no callback
        // closes the popup it is handed.
        yesOrNoPopup = PopupUtil.LoadPopup( ResourceTrey.ResourceTrey.Load<GameObject>( "PopupPrefab/Popup_Default" ),
                                            TextLocalization.GetLocalText( "OK" ), () => 
                                            {
                                                yesOrNoPopup.GetComponent<CommonPopup>().OnCloseAction();
                                                if( _yesHandler != null )
                                                {
                                                    _yesHandler();
                                                }
                                            }, TextLocalization.GetLocalText( "CANCEL" ), (popup) => 
                                            {
                                                popup.OnCloseAction();
                                                if( _noHandler != null )
                                                {
                                                    _noHandler( popup );
                                                }
                                            } );
        Util.SetTopCanvas( yesOrNoPopup );
        PopupUtil.SetPopupContents( yesOrNoPopup, title, message );
    }

    /// <summary>
    /// A running batch is stopped first so it does not keep working behind a fatal popup. The close
    /// button is disabled, so OK, which runs GoBackToTitle, is the only way out.
    /// </summary>
    public void LoadSystemErrorPopup( string message )
    {
        if (Batch.instanceEnabled && Batch.instance.IsRun())
        {
            Batch.instance.Break();
        }

        AudioManager.instance.Play("SOUND_EF_SYSTEMPOPUP");
        GameObject popup = PopupUtil.LoadPopup( ResourceTrey.ResourceTrey.Load<GameObject>( "PopupPrefab/Popup_Default" ), 
                                                TextLocalization.GetLocalText( "OK" ), GoBackToTitle );
        Util.SetTopCanvas( popup );
        PopupUtil.SetPopupContents( popup, null, message );
        PopupUtil.DisableCloseBtn( popup );
    }

    /// <summary>
    /// Like LoadSystemErrorPopup, but it also clears every lock overlay and its OK runs
    /// GoBackToIntro, which discards user data instead of logging in again.
    /// </summary>
    public void LoadNetworkErrorPopup(string message = null )
    {
        if (message == null)
            message = "Can't connect to server.";
			
        if (Batch.instanceEnabled && Batch.instance.IsRun())
        {
            Batch.instance.Break();
        }

        LockScreenClear();

        AudioManager.instance.Play("SOUND_EF_SYSTEMPOPUP");
        GameObject popup = PopupUtil.LoadPopup(ResourceTrey.ResourceTrey.Load<GameObject>("PopupPrefab/Popup_Default"),
                                                TextLocalization.GetLocalText( "OK" ), GoBackToIntro);
        Util.SetTopCanvas(popup);
        PopupUtil.SetPopupContents(popup, null, message);
        PopupUtil.DisableCloseBtn(popup);
    }

    /// <summary>
    /// Only scenes ordered after LOADING trigger the re-login. From LOADING or earlier the popup
    /// just closes.
    /// </summary>
    public void GoBackToTitle( CommonPopup popup )
    {
        if( popup != null )
        {
            popup.OnCloseAction();
        }

        if( GameSceneManager.GetCurrentScene() > GameSceneManager.TYPE.LOADING )
        {
            StartCoroutine(GoBackMenuCoroutine());
        }
    }

    public void GoBackToIntro(CommonPopup popup)
    {
        if (popup != null)
        {
            popup.OnCloseAction();
        }

        // Resets user data and reloaded data before returning to the LOADING scene, so the next
        // login starts from clean state.
        if (GameSceneManager.GetCurrentScene() >= GameSceneManager.TYPE.TITLE)
        {
            DataManager.instance.userData.InitUserData();
            DataManager.instance.ReInitData();

            StartCoroutine(GoBackTitleCoroutine());
        }
    }

    /// <summary>
    /// Holds the "relogin" lock across the login. Either Login callback releases it, and only the
    /// complete path changes scene.
    /// </summary>
    private IEnumerator GoBackMenuCoroutine()
    {
        LockScreen(true, "relogin");
        // Waits one frame so the lock overlay is in place before Login runs.
        yield return null;

        Login(DataManager.instance.userData.account_id, () =>
        {
            LockScreen(false, "relogin");
            GameSceneManager.LoadScene(GameSceneManager.TYPE.TITLE);
        }, () =>
        {
            LockScreen(false, "relogin");
        });
    }

    private IEnumerator GoBackTitleCoroutine()
    {
        // Defers the scene load by one frame, leaving the popup's close action a frame to finish
        // first.
        yield return null;
        GameSceneManager.LoadScene(GameSceneManager.TYPE.LOADING);
    }

    public void SetDragThreshold()
    {
        // Converts a physical distance to pixels. Example: 0.5 cm at 326 dpi gives 0.5 × 326 /
        // 2.54 ≈ 64.2, truncated to 64 pixels. If Screen.dpi reports 0, the threshold becomes 0.
        EventSystem.current.pixelDragThreshold = (int)( dragThresholdCM * Screen.dpi / inchToCm );
    }
    
    public void MakeToast(string _msg, float _time = 2.0f)
    {
        if (ButtonInfo.instance != null)
            ButtonInfo.instance.CreateToast(_msg, _time); 
    }

    /// <summary>
    /// Spawns a new PopMessage on the top canvas on every call, then resets its local position and
    /// scale after it is reparented. MakePopMessageGray is the same with the gray prefab.
    /// </summary>
    public void MakePopMessage(string _msg, PopMessage.POSITION _position = PopMessage.POSITION.TOP)
    {
        AudioManager.instance.Play("SOUND_EF_SYSTEMPOPUP");
        GameObject pref = ResourceTrey.ResourceTrey.Load<GameObject>("UI/Panel_PopMessage");
        if (pref != null)
        {
            GameObject obj = GameObject.Instantiate(pref);
            Util.SetTopCanvas(obj);
            obj.transform.localPosition = Vector2.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<PopMessage>().SetData(_msg, _position);
        }
    }

    public void MakePopMessageGray(string _msg, PopMessage.POSITION _position = PopMessage.POSITION.TOP)
    {
        AudioManager.instance.Play("SOUND_EF_SYSTEMPOPUP");
        GameObject pref = ResourceTrey.ResourceTrey.Load<GameObject>("UI/Panel_PopMessage_Gray");
        if (pref != null)
        {
            GameObject obj = GameObject.Instantiate(pref);
            Util.SetTopCanvas(obj);
            obj.transform.localPosition = Vector2.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<PopMessage>().SetData( _msg, _position );
        }
    }

    #region Server API
    public void Login( string account_id, System.Action completeHandler, System.Action cancelHandler )
    {
        completeHandler();
    }

    /// <summary>
    /// The queue is replaced before the request, so earlier unshown notices are dropped. If the
    /// request returns an error the queue stays empty, and completeHandler runs in both cases.
    /// </summary>
    public void GetNoticeInfo(System.Action completeHandler = null)
    {
        noticeQueue = new Queue<HttpData_NoticeData>();
        Http_GetNoticeInfo.Request((data, error) =>
        {
            if (error == null)
            {
                HttpData_NoticeInfo data1 = data as HttpData_NoticeInfo;
                for (int i = 0; i < data1.noticeList.Count; ++i)
                {
                    noticeQueue.Enqueue(data1.noticeList[i]);
                }
            }

            if (completeHandler != null)
                completeHandler();
        }, true);
    }

    public void SendHttp(string _url, string _paramKey, string _paramValue, Action<bool> _listener)
    {
        WWWForm form = new WWWForm();
        form.AddField(_paramKey, _paramValue);
        StartCoroutine(SendHttpCoroutine(_url, form, _listener));
    }

    public void ValidationIAP(string _raw_receipt, Action<bool> _listener)
    {
        _listener(true);
    }

    /// <summary>
    /// The listener gets false on any transport error. Otherwise success is judged only by whether
    /// the response text contains the substring "true".
    /// </summary>
    public IEnumerator SendHttpCoroutine(string _url, WWWForm _wwwForm, Action<bool> _listener)
    {
        WWW www = new WWW(_url, _wwwForm);
        EFDebug.LogHttp(www.url);
        yield return www;

        if (www.error != null)
        {
            EFDebug.LogError(www.error);
            if (_listener != null)
            {
                _listener(false);
            }
            yield break;
        }

        if (_listener != null)
        {
            EFDebug.Log("ValidationIAP : " + www.text );
            _listener(www.text.Contains("true"));
        }
        yield break;
    }

    public void GetHttp( string _url, Action<WWW, bool> _listener, float _timeout = 10.0f )
    {
        StartCoroutine(GetHttpCoroutine(_url, _listener, _timeout));
    }

    /// <summary>
    /// Polls once per frame and stops waiting when accumulated time passes _timeout. Time.deltaTime
    /// is scaled, so the timer does not advance while timeScale is 0. The listener always receives
    /// the WWW object plus a flag that is true only when the timeout was hit.
    /// </summary>
    public IEnumerator GetHttpCoroutine(string _url, Action<WWW, bool> _listener, float _timeout = 10.0f)
    {
        bool timeoutFailed = false;
        float timer = 0.0f;
        WWW www = new WWW(_url);
        EFDebug.LogHttp(www.url);

        while (!www.isDone)
        {
            if (timer > _timeout)
            {
                timeoutFailed = true;
                break;
            }

            timer += Time.deltaTime;
            yield return null;
        }

        if (_listener != null)
        {
            _listener(www, timeoutFailed);
        }
        yield break;
    }

    public void CheckServerAlive(Action<JsonData> _listener)
    {
        _listener(null);
    }

    public void CheckAssetBundle( Action<object, string> _listner )
    {
        _listner(null, null);
    }

    /// <summary>
    /// Expects server_message and link objects keyed by language code, plus start_time and end_time
    /// in seconds since the Unix epoch. The language comes from the saved curLanguage index. If
    /// server_message has no entry for it, English is used, and the link lookup uses the same code.
    /// </summary>
    public void SetServerCheckingPopup( JsonData _jsonData )
    {
        int local = Util.ES2Load<int>("../language_data", "curLanguage");

        TextLocalization.LANGUAGE_CODE localCode = (TextLocalization.LANGUAGE_CODE)local;
        string localizeCode = localCode.ToString();
        if (localCode == TextLocalization.LANGUAGE_CODE.KR)
            localizeCode = "KR";

        if( !_jsonData[ "server_message" ].Keys.Contains( localizeCode ) )
        {
            localizeCode = "EN";
        }
        string serverMessage = (string)_jsonData[ "server_message" ][ localizeCode ];
        string serverMaintenanceLink = (string)_jsonData[ "link" ][ localizeCode ];
        long startTime = JsonIO.getLongValue( _jsonData, "start_time" );
        long endTime = JsonIO.getLongValue( _jsonData, "end_time" );

        DateTime epoch = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc );
        // Both times are converted from UTC to the device's local zone and shown in the culture's
        // short date and time format ("g").
        DateTime startLocal = epoch.AddSeconds( startTime ).ToLocalTime();
        DateTime endLocal = epoch.AddSeconds( endTime ).ToLocalTime();
        string serverMaintenance = serverMessage + "\n\n"
                + startLocal.ToString( "g" ) + "~\n" + endLocal.ToString( "g" );

        LockScreenClear();
        // OK quits the app, and the second button opens the maintenance link and then quits.
        // Together with the disabled close button, this leaves no way to continue playing.
        GameObject popup = PopupUtil.LoadPopup( ResourceTrey.ResourceTrey.Load<GameObject>( "PopupPrefab/Popup_Default" ), 
                                                TextLocalization.GetLocalText("OK"), QuitApp,
                                                TextLocalization.GetLocalText("LINK_VIEW"), () => QuitAppAndGoUrl( serverMaintenanceLink ));
        PopupUtil.SetPopupContents( popup, null, serverMaintenance );
        PopupUtil.DisableCloseBtn( popup );
        Util.SetTopCanvas( popup );
    }

    /// <summary>
    /// Releases the "resume" network lock once CheckAssetBundle answers, whatever data or error it
    /// passes.
    /// </summary>
    void CheckAppUpdateOnResume()
    {
        CheckAssetBundle((data, error) =>
        {
            NetworkLockScreen(false, "resume");
        });
    }

    private void GoAppStore( CommonPopup popup )
    {
        QuitAppAndGoUrl("market://details?id=com.synorio.airpenguin");
    }

    /// <summary>
    /// Clears all overlays, then shows a popup whose only action opens the store page and quits the
    /// app.
    /// </summary>
    public void NeedUpdatePopup()
    {
        LockScreenClear();
        GameObject popup = PopupUtil.LoadPopup( ResourceTrey.ResourceTrey.Load<GameObject>( "PopupPrefab/Popup_Default" ),
                                                TextLocalization.GetLocalText("OK"), GoAppStore);
        PopupUtil.SetPopupContents( popup, null, TextLocalization.GetLocalText( "NEED_UPDATE" ));
        PopupUtil.DisableCloseBtn( popup );
        Util.SetTopCanvas( popup );
    }
#endregion

#region Application Event
    void SetPauseStatus( bool pause )
    {
    }

    /// <summary>
    /// Ad-driven pauses are handled separately: going to background during an ad locks input under
    /// "ads_lock", and coming back releases it after a one second delay, instead of running the
    /// normal pause handling.
    /// </summary>
    public void OnApplicationPause( bool pause )
    {
        if( pause == true )
        {
            if( pauseByAds == true )
            {
                pauseByAds = false;
                resumeByAds = true;
                LockScreen(true, "ads_lock");
            }
            else
            {
                SetPauseStatus( pause );
            }

            // Runs on every pause, ad-driven or not, so the push preference is applied whenever
            // the app goes to background.
            SetNotification();
        }
        else
        {
            if( resumeByAds == true )
            {
                resumeByAds = false;
                LockScreenDelay( false, 1.0f, "ads_lock" );
            }
            else
            {
                SetPauseStatus( pause );
            }

            //clear notification
            SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
        }
    }
#endregion

#region Option
    public void SetNotification()
    {
        // Does nothing until user data has loaded, so options are not consulted before login.
        if (DataManager.instance == null || DataManager.instance.userData == null || !DataManager.instance.userData.isLoaded )
        {
            return;
        }

        if( !options.isPushOn )
        {
            //clear notification
            SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
        }
    }

    private void OnNotificationScheduleResult(SA.Common.Models.Result res)
    {
        string res_code = string.Empty;
        if (res.IsSucceeded)
        {
            res_code = "Notification was successfully scheduled";
        }
        else
        {
            res_code = "Notification scheduling failed";
        }
    }

#region Achievement
    public void UnlockAchievement(string achvID)
    {
        GPGSManager.instance.UnlockAchievement(achvID);
    }

#endregion
#endregion

#region game func
    public int GetJumpCountAtThisPlay()
    {
        return 0;
    }

    public void SetJumpCountAtThisPlay( int _value )
    {
    }

    /// <summary>
    /// Dequeues notices until one is shown. A notice is skipped when, with forceOpen false, its
    /// saved value equals today's UTC short date string, or when it has a start and end window that
    /// does not contain the current UTC time. Each skip recurses with one fewer entry, so the
    /// recursion ends when the queue empties.
    /// </summary>
    public bool ShowNotice(bool forceOpen = true)
    {
        if (noticeQueue != null && noticeQueue.Count > 0)
        {
            HttpData_NoticeData data = noticeQueue.Dequeue();

            if (forceOpen)
            {
                // Forcing a notice open deletes its saved entry, so a later non-forced call no
                // longer sees it as already handled today.
                Util.ES2Delete("notice_data", data.id.ToString());
            }
            else
            {
                var noticeID = Util.ES2Load<string>("notice_data", data.id.ToString(), null);
                if (noticeID != null)
                {
                    string now = DateTime.UtcNow.ToShortDateString();
                    if (noticeID.CompareTo(now) == 0)
                    {
                        return ShowNotice(forceOpen);
                    }
                }
            }

            // Equal start and end dates mean the notice has no window and is always eligible.
            if (data.end_date != data.start_date)
            {
                DateTime register_date = DateTime.UtcNow;

                TimeSpan startTimeSpan = data.end_date - register_date;
                if (register_date < data.start_date || data.end_date < register_date)
                {
                    return ShowNotice(forceOpen);
                }
            }

            // The notice has already been dequeued, so if LoadNotice returns false the call
            // returns false and that notice is not retried.
            if (ButtonInfo.instance.LoadNotice(data, forceOpen) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stages come in fields of 25. Example: stage 25 gives (24 / 25) + 1 = 1, and stage 26 gives
    /// (25 / 25) + 1 = 2.
    /// </summary>
    public int GetFieldNo( int stageNo )
    {
        return ( ( stageNo - 1 ) / 25 ) + 1;
    }

    /// <summary>
    /// Formats a stage as field-index. Example: stage 26 gives "2-1", and stage 50 gives "2-25".
    /// </summary>
    public string MakeStageName( int stage_no )
    {
        return string.Format("{0}-{1}", GetFieldNo( stage_no ), ( ( stage_no - 1 ) % 25 ) + 1 );
    }

    /// <summary>
    /// Only the largest non-zero unit is shown. Example: 1 day 5 hours shows the day text with "1".
    /// Anything under a minute, including zero or negative spans, uses the seconds text without a
    /// numeric argument.
    /// </summary>
    public string MakeRemainTime( TimeSpan _time )
    {
        string returnValue = string.Empty;

        if( _time.Days > 0 )
        {
            returnValue = string.Format( TextLocalization.GetLocalText( "REMAIN_TIME_DAY" ), _time.Days.ToString() );
        }
        else if( _time.Hours > 0 )
        {
            returnValue = string.Format( TextLocalization.GetLocalText( "REMAIN_TIME_HOURS" ), _time.Hours.ToString() );
        }
        else if( _time.Minutes > 0 )
        {
            returnValue = string.Format( TextLocalization.GetLocalText( "REMAIN_TIME_MINUTES" ), _time.Minutes.ToString() );
        }
        else
        {
            returnValue = string.Format( TextLocalization.GetLocalText( "REMAIN_TIME_SECONDS" ) );
        }

        return returnValue;
    }

    /// <summary>
    /// The null check covers objects destroyed by other code during the wait.
    /// </summary>
    public IEnumerator Destroyer( GameObject obj, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (obj != null)
            GameObject.Destroy(obj);
    }

    public IEnumerator SetActiveCoroutine( GameObject obj, bool isActive, float delayTime )
    {
        yield return new WaitForSeconds(delayTime);
        if (obj != null)
            obj.SetActive( isActive );
    }
#endregion
}

public class GameManagerCreator : MonoBehaviour
{
    void Awake()
    {
        // FindObjectOfType only sees active objects, so a GameManager on an inactive object does
        // not stop a second one from being added here.
        GameManager gm = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;

        if(gm == null)
            gameObject.AddComponent(typeof(GameManager));
    }
}

/// <summary>
/// Pairs a target scene type with two optional untyped arguments. Receivers must cast param1 and
/// param2 to the types the sender used.
/// </summary>
public class ScenePack
{
    public GameSceneManager.TYPE sceneType;
    public object param1 = null;
    public object param2 = null;

    public ScenePack() { }
    public ScenePack( GameSceneManager.TYPE _sceneType, object _param1 = null, object _param2 = null )
    {
        sceneType = _sceneType;
        param1 = _param1;
        param2 = _param2;
    }
}
