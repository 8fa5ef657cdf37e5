/*
 * Holds one shared instance that restarts the game in place, repairs downloaded assets and shows
 * error prompts that lead to a restart. RestartGame ignores reentry through _restaring, shows a
 * restart overlay and camera located by InitRestartObject, and then runs the teardown 0.2 seconds
 * later. The teardown closes windows, destroys levels, timers, pools and assets, resets events and
 * the login scene, and disconnects the socket. InitRestartObject must run before the overlay can
 * appear, because both show and hide skip null objects. FixGame deletes persisted asset folders
 * and copied files, then restarts by default.
 */
using System;
using UnityEngine;
using GameFrameWork;
using GameFrameWork.MelneVel;


public class GameManager
{
    public static readonly GameManager instance = new GameManager();
	

    public GameObject gameStart;
    public GameObject uiRoot;

    GameObject _restartObject;
    GameObject _restartCamera;

    bool _restaring = false;

	/// <summary>
	/// 显示错误信息并且刷新游戏（重启游戏）
	/// </summary>
	/// <param name="errorTips">Error tips.</param>
	public void ShowErrorAndRefresh(string errorTips)
	{
		// The prompt's callback ignores its argument and only triggers RestartGame.
		System.Action<object> refreshAction = new System.Action<object>((object parm) => {
			RestartGame();

		});

		// Pending timers are cancelled and the waiting panel closed before the error prompt is
		// opened through Lua.
		vp_Timer.CancelAll();
		WinsManager.instance.CloseWin("UI/Components/WaitingPanel/WaitingPanel.prefab",true);

		// Forwards the tips and the restart callback to the Lua function OpenNoClose on
		// ConfirmBoxPanelManager.
		GameGlobalData.instance.callLuaFun("ConfirmBoxPanelManager","OpenNoClose",errorTips,null,refreshAction,true);
	}

    public void InitRestartObject()
    {
        _restaring = false;
        if (_restartObject == null)
        {
            // Expects a scene object named ResetGameObject_System with these two children;
            // DontDestroyOnLoad keeps it across the scene reset that a restart performs.
            var rootObject = GameObject.Find("ResetGameObject_System");
            var transChild = rootObject.transform.Find("ChildGameObject");

            _restartCamera = rootObject.transform.Find("ResetGameObject_System_Camera").gameObject;
            _restartObject = transChild.gameObject;

            GameObject.DontDestroyOnLoad(rootObject);
        }
    }

    void ShowRestartObject()
    {
        ReadyRestartGame(true);
        if (_restartObject != null)
            _restartObject.SetActive(true);
    }

    public void HideRestartObject()
    {
        ReadyRestartGame(false);
        if (_restartObject != null)
            _restartObject.SetActive(false);
    }

    /// <summary>
    /// This bool overload only toggles the restart camera; the parameterless overload further down
    /// performs the actual teardown.
    /// </summary>
    void ReadyRestartGame(bool b)
    {
        if (_restartCamera)
            _restartCamera.SetActive(b);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void BtnFixGame()
    {
        // The old marker file is deleted and rewritten, and the persisted C# version record is
        // removed.
        PersistentFileUtil.DeleteFile(PathData.URL_FIXGAME_FILE);

        PersistentFileUtil.WriteFile(PathData.URL_FIXGAME_FILE, "fixgame");
        GameFrameWork.GameVersion.instance.DelCSVersionInPersistent();
    }

    public void FixGame(bool restart = true)
    {
        Debug.Log("执行 FixGame");
        // Failures deleting these three paths are only logged, so the version file removal,
        // directory setup and copied-file cleanup still run.
        try
        {
            PersistentFileUtil.DeleteFile(PathData.URL_UNCOMPRESS_ASSET);
            PersistentFileUtil.DeleteFile(PathData.URL_COMPRESS_ASSET);
            PersistentFileUtil.DeleteFile(PathData.URL_CUSTOM_ASSET);
        }
        catch (Exception ex)
        {
            Debug.Log("FixGame:" + ex.Message + "," + ex.StackTrace);
        }

        PersistentFileUtil.DeleteFile(PathData.URL_UNCOMPRESS_ASSET + "/" + GameVersion.VERSION_NAME);
        PersistentFileUtil.InitDirectory();

        DecompressPackage.DelAllCopyFile();

        if (restart)
        {
            GameManager.instance.RestartGame();
        }
    }

    public void RestartGame()
    {


        // Calls made while a restart is pending return here until the delayed teardown clears the
        // flag.
        if (_restaring)
            return;
        _restaring = true;

        GameManager.instance.ShowRestartObject();

        Debug.Log("重启游戏-----------------------------------------------");

        // The teardown is scheduled 0.2 seconds out on vp_Timer, after the overlay and camera are
        // shown.
        vp_Timer.In(0.2f, new vp_Timer.Callback(ReadyRestartGame));
    }

    void ReadyRestartGame()
    {
        // The flag is cleared first so a later RestartGame can schedule another restart.
        _restaring = false;

        EventManager.instance.SendEvent("APPLICATION_RESTART");

        WinsManager.instance.KillAllWin();
        LevelManager.instance.Destroy();
        if (gameStart != null)
        {
            GameObject.Destroy(gameStart);
            gameStart = null;
        }

        if (uiRoot != null)
        {
            GameObject.Destroy(uiRoot);
            uiRoot = null;
        }

        // Timers are cancelled and destroyed after the windows and scene objects are gone, and
        // EventManager is then reinitialised for the next session.
        vp_Timer.CancelAll();
        vp_Timer.DestroyAll();


        EventManager.instance.Init();

        PoolManager.instance.ClearPool();
        CommonAssetManager.DestroyAll();
        AssetManager.DestroyAll();

        LevelManager.instance.ResetLoginScene();


        WorldMapBaseQuad.configTable.Clear();

        SocketConnection.instance.Disconnect(false,true);
    }

    public void DllUpdateRestartGame()
    {
        Debug.Log("C#级别的重启游戏-----------------------------------------------");

        // Does nothing unless androidCall is set; otherwise it calls the static Java method
        // DoRestart with 500.
        if (AndroidBright.instance.androidCall != null)
        {
            AndroidBright.instance.androidCall.CallStatic("DoRestart", 500);
        }
    }

    public void ClearAllCache()
    {
        PersistentFileUtil.DeleteFile(PathData.URL_UNCOMPRESS_ASSET);
    }
}
