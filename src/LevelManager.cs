/*
 * Singleton scene switcher that keeps IScene handlers keyed by scene file name and drives their
 * lifecycle. LoadLevel fires BeforeDispose on the old scene and BeforeInit on the new one, then
 * loads any shared assets and the scene asset through AssetManager before calling
 * SceneManager.LoadScene. The startup scene is the exception and is loaded directly. Unity's
 * sceneLoaded callback, subscribed in the constructor, disposes the old scene, clears caches,
 * initialises the new one and reports timing. Init must run before LoadLevel so the startup scene
 * name is known.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFrameWork;
using UnityEngine.SceneManagement;
using System;
using System.IO;

public class LevelManager
{

    /// <summary>
    /// Constructed once, so sceneLoaded is subscribed exactly once.
    /// </summary>
    public readonly static LevelManager instance = new LevelManager();

    /// <summary>
    /// Keys are the names given to LoadLevel, including the extension, such as "Battle.unity".
    /// </summary>
    private Dictionary<string, IScene> _sceneMap;
    private string _lastSceneName;
    /// <summary>
    /// Set while assets load through AssetManager; meanwhile LoadLevel ignores new requests.
    /// </summary>
    private bool _isSceneChange = false;
    private string[] _curCommonAssetPaths;

    private string _gameStartScene; //游戏启动的场景
    private long _startTime;
    private bool _isClearSceneAsset = true;

    public LevelManager()
    {
        _sceneMap = new Dictionary<string, IScene>();
        SceneManager.sceneLoaded += LevelLoadComplete;
    }

    public string curSceneName{get; private set;}
    public IScene curScene 
    {
        get { return GetSceneByName(curSceneName); }
    }

    public void Init()
    {
        // ".unity" is appended so this name matches the keys and the names passed to LoadLevel.
        _gameStartScene = SceneManager.GetActiveScene().name + ".unity";
    }

    /// <summary>
    /// 添加SVO
    /// </summary>
    /// <param name="name">场景名称</param>
    /// <param name="scene">场景信息</param>
    public void AddSVO(string name, IScene scene)
    {
        // An empty name or a duplicate is warned about and ignored; a null scene is silently
        // skipped.
        if (string.IsNullOrEmpty(name))
        {
            LogManager.instance.LogWarning("场景名称不能为空");
            return;
        }
        else if (_sceneMap.ContainsKey(name))
        {
            LogManager.instance.LogWarning("已经包含场景：" + name);
            return;
        }
        if (scene != null)
        {
            _sceneMap.Add(name, scene);
        }
    }

    /// <summary>
    /// 获取场景数据对象
    /// </summary>
    /// <param name="name">场景名称</param>
    /// <returns></returns>
    public IScene GetSceneByName(string name)
    {
        return !string.IsNullOrEmpty(name) && _sceneMap.ContainsKey(name) ? _sceneMap[name] : null;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="sceneName">场景名称</param>
    /// <param name="commonAssetPaths">在场景间共用的资源</param>
    public void LoadLevel(string sceneName, string[] commonAssetPaths, bool isClearSceneAsset)
    {
        if (_isSceneChange)
        {
            return;
        }
        
        // In resources mode shared assets are never preloaded.
        if (PredefineUtil.IS_RESOURCES)
        {
            commonAssetPaths = null;
        }

        _isClearSceneAsset = isClearSceneAsset;
        // curSceneName changes before the hooks run, so each hook can compare the old name with
        // the new one; reloading the same scene passes true to both.
        _lastSceneName = curSceneName;
        curSceneName = sceneName;
        BeforeDisposeScene(_lastSceneName);
        BeforeInitScene(curSceneName);

        // The startup scene skips AssetManager and the busy flag, and its path prefix differs in
        // GetScenePath.
        if (curSceneName == _gameStartScene)//由于这里没有调用AssetManager，缓存的资源全部清除，因此手动清除scene
        {
            _startTime = DateTime.Now.Ticks;
            SceneManager.LoadScene(GetSceneName(curSceneName), LoadSceneMode.Single);
        }
        else
        {
            _isSceneChange = true;
            if ((null != commonAssetPaths) && (commonAssetPaths.Length > 0))
            {
                _curCommonAssetPaths = commonAssetPaths;
                // Chain: shared assets, then SceneCommonAssetComplete, then the scene asset, then
                // SceneLoadComplete, LoadScene and finally LevelLoadComplete.
                AssetManager.LoadAssets(_curCommonAssetPaths, SceneCommonAssetComplete, null, null);
            }
            else
            {
                _curCommonAssetPaths = null;
                AssetManager.LoadAsset(GetScenePath(curSceneName), SceneLoadComplete, null);
            }
        }
    }

    /// <summary>
    /// 新场景加载完成的回调，主要用来处理新旧场景的销毁和初始化事件、清缓存
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="mod"></param>
    private void LevelLoadComplete(Scene scene, LoadSceneMode mod)
    {
        // Runs for every Unity scene load, including ones not started through LoadLevel.
        DisposeScene(_lastSceneName);
        
        long startTime0 = DateTime.Now.Ticks;

        WinsManager.instance.CheckDispose();

        // A tick is 100 ns, so dividing by 10000 gives milliseconds: 25,000,000 ticks is 2500 ms.
        long t0 = (DateTime.Now.Ticks - startTime0) / 10000;

        CommonAssetManager.CheckAssetDestroy();
        Resources.UnloadUnusedAssets();

        // t1 covers window disposal plus asset cleanup; cost runs from just before LoadScene and
        // includes Unity's load.
        long t1 = (DateTime.Now.Ticks - startTime0) / 10000;
        InitScene(curSceneName);
        long cost = (DateTime.Now.Ticks - _startTime) / 10000;

        EventManager.instance.SendEvent("UPLOAD_INFO", null, BigDataType.SCENE_CHANGE_TIME, t1, t0, cost);
    }

    private void SceneCommonAssetComplete(object parm)
    {
        AssetManager.LoadAsset(GetScenePath(curSceneName), SceneLoadComplete, null);
    }

    private void SceneLoadComplete(UnityEngine.Object sceneObj, object parm)
    {
        _startTime = DateTime.Now.Ticks;
        SceneManager.LoadScene(GetSceneName(curSceneName), LoadSceneMode.Single);
        _isSceneChange = false;
    }

    /// <summary>
    /// Both hooks receive true because the scene being disposed is still the current one.
    /// </summary>
    public void Destroy()
    {
        BeforeDisposeScene(curSceneName);
        DisposeScene(curSceneName);
        curSceneName = null;
        _sceneMap.Clear();
    }

    /// <summary>
    /// 重置登录场景到登录界面
    /// </summary>
    public void ResetLoginScene()
    {
        LoadLevel(_gameStartScene, null,true);
    }

    private void BeforeInitScene(string sceneName)
    {
        IScene scene = GetSceneByName(sceneName);
        if (scene != null)
        {
            // True when the same scene is being reloaded.
            scene.BeforeInit(_lastSceneName == sceneName);
        }
    }

    private void InitScene(string sceneName)
    {
        IScene scene = GetSceneByName(sceneName);
        if (scene != null)
        {
            scene.Init(_lastSceneName == sceneName);
        }
    }

    private void BeforeDisposeScene(string sceneName)
    {
        IScene scene = GetSceneByName(sceneName);
        if (scene != null)
        {
            // curSceneName already holds the incoming name, so this is true only on a reload of
            // the same scene or in Destroy.
            bool isSameScene = curSceneName == sceneName;
            scene.BeforeDispose(isSameScene);
        }
    }

    private void DisposeScene(string sceneName)
    {
        IScene scene = GetSceneByName(sceneName);
        if (scene != null)
        {
            scene.Dispose(curSceneName == sceneName);
        }
    }

    private string GetScenePath(string name)
    {
        // "Battle.unity" maps to "Assets/ResourcesData/Scenes/Battle.unity"; only the startup
        // scene lives under the Resources folder.
        if (name == _gameStartScene)
        {
            return "Assets/ResourcesLib/Resources/" + name;
        }

        return "Assets/ResourcesData/Scenes/" + name;
    }

    public static string GetSceneName(string path)
    {
        // Strips the folder and extension, so ".../Battle.unity" becomes "Battle", the form
        // SceneManager.LoadScene takes.
        return Path.GetFileNameWithoutExtension(path);
    }
}
