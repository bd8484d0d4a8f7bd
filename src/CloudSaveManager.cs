/*
 * Moves the local save between the device and a single named Google Play saved-games snapshot.
 * SaveGame captures a one-pixel cover image after the frame ends and uploads the raw local save
 * bytes. LoadGame, only on the first run for this data folder, lists the cloud saves, then loads
 * the snapshot and writes its bytes over the local save. Each request subscribes to a manager
 * event whose handler unsubscribes when it runs, and the caller's callback sits in one static
 * field, so a second LoadGame before the first finishes replaces the earlier callback.
 */
using System.Collections;
using UnityEngine;

public class CloudSaveManager : MonoBehaviour
{
    /// <summary>
    /// Creates a host object when none exists. Adding the component runs Awake, which sets
    /// _instance before the getter returns it.
    /// </summary>
    public static CloudSaveManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject _prefab = new GameObject("CloudSaveManager");
                _prefab.AddComponent<CloudSaveManager>();
            }

            return _instance;
        }
    }

    private static CloudSaveManager _instance;
    /// <summary>
    /// Static so the event handlers, which run later, can reach the callback from the latest
    /// LoadGame call.
    /// </summary>
    private static System.Action<bool> completeHandler = null;

    /// <summary>
    /// Created on the first save and reused by every later save.
    /// </summary>
    private Texture2D screenshot;

    #region Unity Function
    private void Awake() 
    {    
        // Survives scene loads, so the single instance stays in place for later saves and loads.
        DontDestroyOnLoad (this);
        _instance = this;
        EFDebug.Log("CloudSaveManager Awake");
    }
    #endregion

    #region PUBLIC FUNCTION

    public void SaveGame()
    {
        StartCoroutine(SaveGameData());
    }

    /// <summary>
    /// Until this data folder has been through one cloud load (a new install, or after sign-out
    /// wipes the saves), lists the cloud saves and loads the snapshot when one exists; the handler,
    /// if given, gets the result (a conflict is resolved by the newer copy). Later starts keep the
    /// local save and report success at once.
    /// </summary>
    public void LoadGame(System.Action<bool> _completeHandler = null)
    {
        EFDebug.Log("LoadGame()");
        completeHandler = _completeHandler;
        // The flag is set only after a successful listing, so a first attempt that fails is tried
        // again on the next call.
        if (Util.ES2Load<bool>("config_data", "cloudsave"))
        {
            if (completeHandler != null)
                completeHandler(true);
            return;
        }
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
    }
    #endregion

    #region PRIVATE FUNCTION

    IEnumerator SaveGameData()
    {
        // ReadPixels reads from the rendered frame, so the capture waits until rendering of this
        // frame has finished.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        EFDebug.Log("SaveGameData");
        if (screenshot == null)
        {
            EFDebug.Log("Make ScreenShot");
            // A 1×1 RGB texture, read from the bottom-left pixel, serves as the snapshot cover.
            screenshot = new Texture2D(1, 1, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, 1, 1), 0, 0);
            screenshot.Apply();
        }

        string description = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // The whole local save_data store is sent as raw bytes, the same form that
        // ActionGameSaveLoaded writes back.
        byte[] data = Util.ES2LoadRow("save_data");

        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot("AirPenguinReturns", description, screenshot, data, 0);
        
        EFDebug.Log("CreateNewSnapshot Called");
    }

    /// <summary>
    /// Only logs the outcome, so callers hear nothing about a failed upload.
    /// </summary>
    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        EFDebug.Log("ActionGameSaveResult -IN");
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        EFDebug.Log("ActionGameSaveResult : " + result.IsSucceeded);
        EFDebug.Log("ActionGameSaveResult result Message : " + result.Message);
    }

    /// <summary>
    /// Loads the named snapshot only if at least one cloud save exists; otherwise the pending
    /// handler receives false. Either way, a listing that succeeded marks the cloud load done.
    /// </summary>
    private void ActionAvailableGameSavesLoaded (GooglePlayResult res) 
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
        EFDebug.Log("ActionAvailableGameSavesLoaded : " + res.IsSucceeded);
        
        if (res.IsSucceeded) 
        {
            // Records in the config save that this folder's cloud load is done, before any
            // load result arrives; later starts keep the local save.
            Util.ES2Save<bool>("config_data", "cloudsave", true);
            EFDebug.Log("ActionAvailableGameSavesLoaded :: Save Count : " + SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count);
            if (SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count > 0) 
            {
                GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
                GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
                SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName ("AirPenguinReturns");
                EFDebug.Log("ActionAvailableGameSavesLoaded : Load Try");
            }
            else
            {
                if (completeHandler != null)
                    completeHandler(false);
                
                EFDebug.Log("ActionAvailableGameSavesLoaded : Not exist Cloud Save");
            }
        }
        else
        {
            if (completeHandler != null)
                completeHandler(false);

            EFDebug.Log("ActionAvailableGameSavesLoaded : Fail");
        }
    }

    /// <summary>
    /// On success with a non-empty body, this overwrites local save_data with the snapshot bytes
    /// and sets the account id to guest. An empty body leaves the local save untouched but still
    /// reports true, and a failure reports false.
    /// </summary>
    private void ActionGameSaveLoaded (GP_SpanshotLoadResult result) 
    {
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
        EFDebug.Log("ActionGameSaveLoaded::result.Message : " + result.Message );
        EFDebug.Log("ActionGameSaveLoaded::result.IsSuccessed : " + result.IsSucceeded );
        if (result.IsSucceeded) 
        {
            byte[] _byte = result.Snapshot.bytes;
            EFDebug.Log("Snapshot.bytes Size: " + _byte.Length);
            EFDebug.Log("Snapshot.Title: " + result.Snapshot.meta.Title);
            EFDebug.Log("Snapshot.Description: " + result.Snapshot.meta.Description);
            EFDebug.Log("Snapshot.CoverImageUrl): " + result.Snapshot.meta.CoverImageUrl);
            EFDebug.Log("Snapshot.LastModifiedTimestamp: " + result.Snapshot.meta.LastModifiedTimestamp);
            if (_byte.Length > 0) 
            {
                Util.ES2SaveRow("save_data", _byte);
                DataManager.instance.userData.account_id = "guest";
            }

            if (completeHandler != null)
                completeHandler(true);
            
        }
        else
        {
            if (completeHandler != null)
                completeHandler(false);
        }
    }


    /// <summary>
    /// Keeps the copy with the later last-modified timestamp, and the server copy wins when the
    /// timestamps are equal. The pending callback is not called here.
    /// </summary>
    private void ActionConflict (GP_SnapshotConflict result) 
    {
        EFDebug.Log("Conflict Detected: ");
        GP_Snapshot serverSnapshot = result.Snapshot;
        GP_Snapshot localSnapshot = result.ConflictingSnapshot;
        GP_Snapshot ResolveSnapshot = serverSnapshot;
        if (serverSnapshot.meta.LastModifiedTimestamp < localSnapshot.meta.LastModifiedTimestamp) 
        {
            ResolveSnapshot = localSnapshot;
        }
        result.Resolve(ResolveSnapshot);
    }

    #endregion


    
}
