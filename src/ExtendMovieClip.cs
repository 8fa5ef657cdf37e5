/*
 * Plays a frame-by-frame sprite animation on a UISprite. Each name in a source list is repeated
 * once per frame slot, and on every Update while isPlaying is set, the frame is picked from the
 * milliseconds elapsed since a start timestamp. Play builds the frame list through SetTotalTag and
 * shows the current frame, GoToAndPlay backdates the timestamp so playback resumes at a given
 * frame, and GoToAndStop keeps isPlaying set for a pooled timer's duration while firing frame
 * callbacks. gotoPlay swaps the sprite's atlas by pairing atlasLoopTagList with atlasList by
 * index. Reaching the last frame calls Stop, which resets the timestamp and can push children out
 * of view.
 */
using System.Collections.Generic;
using UnityEngine;
using Lib.Core.Assets;

public class ExtendMovieClip : MonoBehaviour
{
    public UISprite srcSprite;
    public UIAtlas[] atlasList;
    public string[] atlasLoopTagList;
    /// <summary>
    /// Seconds per frame, defaulting to 1/24 (about 41.67 ms). SetTotalTag and Update both divide
    /// by it, so it must not be zero.
    /// </summary>
    public float frameTime = (1.0f / 24.0f);
    public bool isHidePlayEnd = false;
    public bool isPlaying = false; //是否正在播放
    public bool isEndStop = false; //是否播放到最后一帧停止，加载退场动画需要此开关打开

    private string[] _srcTagList; //原本存储的资源列表
    private string[] _frameTagList; //逐帧的资源列表
    private Transform _transform;
    /// <summary>
    /// Index into _frameTagList. Update recomputes it from elapsed time, and gotoPlay reads it.
    /// </summary>
    private int _curnFrame = 0;
    private int _totalFrames = 0;
    /// <summary>
    /// Millisecond start timestamp. Zero means not started, and the first Update then only records
    /// the time and draws nothing.
    /// </summary>
    private long _lastTime = 0;

    /// <summary>
    /// Frame-number-to-callback maps read by GoToAndStop. The Once map is discarded after a single
    /// check, whether or not its frame matched.
    /// </summary>
    private Dictionary<int, System.Action> _frameEventDictCurn = null;
    private Dictionary<int, System.Action> _frameEventDictOnce = null;

    void Start()
    {
        _transform = gameObject.transform;
    }

    void Update() 
    {
        if(this.isPlaying == false)
        {
            return;
        }

        // A timestamp comes from TimeUtils, so pacing follows that clock rather than Unity's frame
        // delta.
        long nowTime = TimeUtils.Instance.CurrentMillis;
        if(this._lastTime == 0)
        {
            this._lastTime = nowTime;
            return;
        }

        long deltatime = nowTime - this._lastTime;
        // The float division then rounds to the nearest frame. Example with the default frameTime:
        // 500 ms elapsed gives 500 / 41.67 ≈ 12.0, which is frame 12. A frame index switches
        // halfway through its period.
        this._curnFrame = Mathf.RoundToInt(deltatime / (this.frameTime * 1000));
        // Once elapsed frames reach the expanded count, playback ends through Stop, which also
        // clears _lastTime so the next start records a fresh timestamp.
        if(this._curnFrame >= this._totalFrames)
        {
            this.isPlaying = false;
            this.Stop();
            return;
        }

        this.gotoPlay();
    }

    public void AddFrameEvent(int startFrame, int endFrame, System.Action func)
    {
        System.Action loopFunc = this.OnStart;
    }

    /// <summary>
    /// Sets the displayed frame, keeps isPlaying true for _time through a pooled timer, then fires
    /// the callback registered for exactly this frame. Persistent callbacks fire before one-shot
    /// ones.
    /// </summary>
    public void GoToAndStop(int _frame, int _time)
    {
        this.SetFrameToAtlasTag(_frame, _time);
        this.PauseWith(_time);

        // 检查当前帧响应函数
        this.CheckFrameEvent(_frame, this._frameEventDictCurn);
        if(this._frameEventDictOnce != null)
        {
            this.CheckFrameEvent(_frame, this._frameEventDictOnce);
            this._frameEventDictOnce = null;
        }
    }

    private void PauseWith(int time)
    {
        // The timer is taken from a pool and handed back inside its own completion handler. It
        // must not be used after OnComplete runs.
        RealTimer _pauseTimer = TimerOnceFactory.UseAndInitTimer(time);
        _pauseTimer.OnComplete = (i, o) =>
        {
            this.isPlaying = false;
            TimerOnceFactory.PushBack(_pauseTimer);
        };

        // isPlaying is set before the timer starts, so Update can advance frames during the pause
        // window.
        this.isPlaying = true;
        _pauseTimer.useTimer();
    }

    private void CheckFrameEvent(int _frame, Dictionary<int, System.Action> dictFunc)
    {
        // A null or empty map fires nothing. Only an exact key match for _frame invokes a
        // callback.
        if(dictFunc == null || dictFunc.Count == 0)
        {
            return;
        }

        System.Action fun;
        if(dictFunc.TryGetValue(_frame, out fun))
        {
            fun();
        }
    }

    public void GoToAndPlay(int _frame, int _time)
    {
        this.SetFrameToAtlasTag(_frame, _time);
        // A positive _time starts timed playback from _frame. Zero or negative only clears
        // isPlaying, without calling Stop, so _lastTime and child positions stay as they were.
        if (_time > 0)
        {
            this.isPlaying = true;
            this.init(_frame);
        }
        else
        {
            this.isPlaying = false;
        }
    }

    private void SetFrameToAtlasTag(int _frame, int _time)
    {
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="_tagList"></param>
    public void Play(string[] _tagList)
    {
        if (_tagList == null || _tagList.Length == 0)
            return;

        this.SetTotalTag(_tagList);
        this.gotoPlay();
    }

    private void SetTotalTag(string[] _tagList)
    {
        this._srcTagList = _tagList;
        // Sized as source count divided by frameTime. Example: 3 names at the default 1/24 give
        // about 72 slots, because each name fills one second of frames.
        this._frameTagList = new string[(int)(_srcTagList.Length / this.frameTime)];
        int index = 0;
        for (int idx = 0; idx < this._srcTagList.Length; ++idx)
        {
            // Each name is copied (int)(1 / frameTime) times, truncated toward zero, so a
            // frameTime above one second gives zero copies.
            int time = (int)(1.0f / this.frameTime);
            for (int loop = 0; loop < time; ++loop)
            {
                this._frameTagList[index] = this._srcTagList[idx];
                index++;
            }
        }
        // _totalFrames counts only the slots actually filled, which is what Update compares
        // against.
        this._totalFrames = index;
    }

    private void init(int _id)
    {
        // Backdates the start so the next Update lands on _id. Example: _id 12 at the default rate
        // gives (long)41.67 = 41 ms times 12 = 492 ms earlier, and 492 / 41.67 ≈ 11.8 rounds to
        // 12.
        this._lastTime = TimeUtils.Instance.CurrentMillis - ((long)(1000 * this.frameTime) * _id);
    }

    private void Stop()
    {
        this.isPlaying = false;
        // Resetting _lastTime makes the next playback start count from zero.
        this._lastTime = 0;

        //播放完毕隐藏
        if (this.isHidePlayEnd)
        {
            this.disableAndHideChild();
        }
    }

    /// <summary>
    /// 隐藏子节点，防止屏幕被遮盖
    /// </summary>
    private void disableAndHideChild()
    {
        // Each direct child is moved to local z 200 rather than deactivated, and its x and y are
        // reset to 0 as well.
        if (this._transform.childCount <= 0)
        {
            return;
        }

        Transform childTs = null;
        for (int i = 0; i < this._transform.childCount; ++i)
        {
            childTs = this._transform.GetChild(i);
            childTs.localPosition = new Vector3(0, 0, 200);
        }
    }

    private void OnEnd()
    {
        // Same as Stop except that _lastTime keeps its value.
        this.isPlaying = false;

        if (this.isHidePlayEnd)
        {
            this.disableAndHideChild();
        }
    }

    private void OnStart(){ }

    private void gotoPlay()
    {
        // The atlas is assigned before spriteName so that the name is resolved in the newly chosen
        // atlas. A new UIAtlasRefresh component is added on each call.
        this.srcSprite.atlas = this.getLoopBgAtlas();
        this.srcSprite.spriteName = this._frameTagList[this._curnFrame];
        this.srcSprite.gameObject.AddComponent<UIAtlasRefresh>();
    }

    /// <summary>
    /// 取得背景图片循环替换atlas组
    /// </summary>
    /// <returns></returns>
    private UIAtlas getLoopBgAtlas()
    {
        // With no atlasList the result is null. Otherwise the current atlas name is looked up in
        // atlasLoopTagList, and the atlas at the same index is returned, so the two arrays must be
        // parallel and contain that name.
        if (this.atlasList == null)
        {
            return null;
        }

        int curPos = System.Array.IndexOf(this.atlasLoopTagList, this.srcSprite.atlas.name);
        return this.atlasList[curPos];
    }
}
