/*
 * Drives a download progress window from the shared ObbHttpManager state. Update runs only after
 * Awake has set _init. Each frame it shows downloaded and total megabytes, an estimated remaining
 * time, the progress bar, and percent and speed. Progress and speed are sampled only every 30
 * frames. It also watches the manager's flags: success is cleared and triggers a restart through
 * GameManager, and failure shows the manager's error string. ShowWin activates the window and
 * CloseWin deactivates and destroys it.
 */
using UnityEngine;
using System;


public class ObbDownWin : MonoBehaviour
{
    public UISprite LogoSprite;
    public UIProgressBar ProgressBar;
    public UILabel DescLabel1;
    public UILabel DescLabel2; 
    public UILabel DescLabel3;
    public UILabel DescLabel4;

    private int frames = 0;
    private float timeleft;
    private int speed;
    /// <summary>
    /// Whole percentage from 0 to 100, truncated when sampled from the manager's 0–1 fraction.
    /// </summary>
    private float progress = 0;
    private bool _init = false;

    void Awake()
    {
        _init = true;
    }

    // Use this for initialization
    void Start ()
    {
        LogoSprite.spriteName = "primalwars";
        DescLabel4.text = "Downloading resources. Please wait.";
    }

    // Update is called once per frame
    void Update()
    {
        if(!_init)
        {
            return;
        }
        timeleft -= Time.unscaledDeltaTime;
       
        frames++;
        // Sampling every 30 frames keeps the shown numbers from flickering each frame.
        if (frames >= 30)
        {
            frames = 0;
            progress = (int)(ObbHttpManager.instance.progress*100);
            speed = ObbHttpManager.instance.speed;
        }
        if (ObbHttpManager.instance.size > 0)
        {
            // Downloaded size in whole megabytes. For example, 40 percent of a 100 MB file shows
            // 40MB.
            string currentsize = (int)(progress / 100 * ObbHttpManager.instance.size / 1024f / 1024f) + "MB";
            string size = ObbHttpManager.instance.size / 1024 / 1024 + "MB";
            string bfb = string.Empty + currentsize + " / " + size;

            if (!ObbHttpManager.instance.exitGame&&speed>0)
            {
                double speedsize = Convert.ToDouble(ObbHttpManager.instance.size);
                // Remaining bytes are divided by 1024 and then by speed, treating speed as
                // kilobytes per second as the label does. For example, 60 MB left at 512 gives 120
                // seconds, shown as 00:02:00.
                double restsize = speedsize - progress * speedsize / 100;
                restsize = restsize / 1024 /speed;
                int time = (int)Math.Floor(restsize);
                if (time > 0)
                {
                    TimeSpan ts1 = new TimeSpan(0, 0, time);
                    string timeh = "00";
                    string timem = "00";
                    string times = "00";

                    // Each field defaults to "00" and values below 10 get a leading zero, so every
                    // field has two digits.
                    if (ts1.Hours > 0)
                    {
                        if (ts1.Hours > 0 && ts1.Hours < 10)
                            timeh = "0" + ts1.Hours.ToString();
                        else
                            timeh = ts1.Hours.ToString() + "";
                    }

                    if (ts1.Minutes > 0)
                    {
                        if (ts1.Minutes > 0 && ts1.Minutes < 10)
                            timem = "0" + ts1.Minutes.ToString();
                        else
                            timem = ts1.Minutes.ToString() + "";
                    }

                    if (ts1.Seconds > 0)
                    {
                        if (ts1.Seconds > 0 && ts1.Seconds < 10)
                            times = "0" + ts1.Seconds.ToString();
                        else
                            times = ts1.Seconds.ToString() + "";
                    }

                    string sytime = "Time remaining: " + timeh + ":" + timem + ":" + times;

                    bfb = bfb + "     (" + sytime + ")" ;
                }
            }
            DescLabel3.text = bfb;
        }
        else
        {
            DescLabel3.text = string.Empty;
        }

        ProgressBar.value = progress/100;
        DescLabel1.text = progress +"%" + "(" + speed + "kb/s)";

        if(ObbHttpManager.instance.loadSuccess)
        {
            // Cleared before restarting so the restart is requested only once.
            ObbHttpManager.instance.loadSuccess = false;
            GameManager.instance.DllUpdateRestartGame();
        }

        if (ObbHttpManager.instance.loadFail)
        {
            string str = ObbHttpManager.instance.errorString;
            DescLabel2.text = str;
        }
    }

    public void ShowWin()
    {
        gameObject.SetActive(true);
    }

    public void CloseWin()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
