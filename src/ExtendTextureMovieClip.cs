/*
 * Cycles a UITexture's mainTexture through textureList at frameTime seconds per frame,
 * accumulating TimeUtils delta time on each Update while isPlaying is set. GoToAndPlay shows its
 * start frame at once and sets isStart so the next Update advances without waiting. After the last
 * texture, playback loops from frame 0 until playcount reaches textureList.Length / 16, and then
 * Stop ends it.
 */
using Lib.Core.Assets;
using UnityEngine;

public class ExtendTextureMovieClip : MonoBehaviour
{
    public UITexture srcTexture;
    public Texture[] textureList;
    public float frameTime = (1.0f / 24.0f);
    public bool isHidePlayEnd = false;
    public bool isPlaying = false; //是否正在播放
    public bool isEndStop = false;  //是否播放到最后一帧停止，加载退场动画需要此开关打开

    private int currentpos = 0; //当前帧position
    private bool isStart = false; //是否已开始滚动
    private Transform _transform;
    /// <summary>
    /// Seconds accumulated since frame 0 of the current pass. It is reset to 0 on each loop and on
    /// final stop.
    /// </summary>
    private float nextTime = 0.00f; //时间间隔
    /// <summary>
    /// Number of completed passes through textureList. It is compared against the length / 16
    /// limit.
    /// </summary>
    private int playcount = 0;     //计时器

    void Start()
    {
        _transform = gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (this.isPlaying == false)
        {
            return;
        }

        this.nextTime += TimeUtils.Instance.LastDelatTime;
        // Frame n waits until nextTime reaches frameTime * (n + 1). Example at the default rate:
        // currentpos 2 waits for 0.125 s. A pending isStart skips this wait once.
        if (this.nextTime < this.frameTime * (this.currentpos + 1) && !this.isStart)
        {
            return;
        }

        if (this.currentpos >= this.textureList.Length)
        {
            this.playcount += 1;

            // Integer division sets the pass count. Example: 32 textures allow 2 passes, while
            // fewer than 16 give a limit of 0, so playback stops after the first pass.
            if (this.playcount >= this.textureList.Length / 16)
            {
                this.nextTime = 0;
                this.currentpos = 0;
                this.isPlaying = false;
                this.Stop();
            }
            else
            {
                this.nextTime = 0;
                // Restarting through GoToAndPlay(0) re-shows frame 0 and sets isStart, so the
                // following Update advances immediately.
                this.GoToAndPlay(0);
            }
        }
        else
        {
            this.gotoPlay(this.currentpos);
            this.currentpos += 1;
            this.isStart = false;
        }
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="_frame"></param>
    public void GoToAndPlay(int _frame)
    {
        if (this.textureList == null || this.textureList.Length == 0)
        {
            return;
        }

        // A frame outside 0 to Length - 1 clears isPlaying instead of throwing.
        if (_frame < this.textureList.Length && _frame >= 0)
        {
            this.isPlaying = true;
            this.isStart = true;
            this.currentpos = _frame;
            this.gotoPlay(_frame);
        }
        else
        {
            this.isPlaying = false;
        }
    }

    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop()
    {
        this.isPlaying = false;

        if (this.isHidePlayEnd)
        {
            this.disableAndHideChild();
        }
    }

    private void disableAndHideChild()
    {
        // Moves this object itself, not its children, to local z 200 and zeroes x and y.
        _transform.localPosition = new Vector3(0, 0, 200);
    }

    /// <summary>
    /// 播放某一帧图片
    /// </summary>
    /// <param name="_id"></param>
    private void gotoPlay(int _id)
    {
        this.srcTexture.mainTexture = this.textureList[_id];
    }
}
