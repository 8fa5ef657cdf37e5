/*
 * A Unity IMGUI screen for a download run by ObbHttpManager.instance. Start sets up text styles
 * scaled to screen width and begins loading a logo texture in a coroutine, and Update samples the
 * manager's progress and speed every 30 frames. OnGUI reads the manager's flags on each GUI pass
 * to draw pause, continue or retry buttons, status text, sizes, estimated time, a progress bar and
 * wrapped error text. It shares state with the manager by writing exitGame from the pause button
 * and clearing loadSuccess before restarting the game through GameManager.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameFrameWork
{    
    /// <summary>
    /// OBB文件下载类
    /// </summary>
    public class ObbDownLoad : MonoBehaviour
    {
        private int frames = 0;
        private float timeleft;
        private float fps;

        private int speed;
        private float progress;

        private Texture2D texture;
        private Rect reLoad;
        private Rect pauseLoad;
        private Rect continueLoad;
        private GUIStyle guiStyleHeader = new GUIStyle();
        private GUIStyle rightStyleHandler = new GUIStyle();
        private GUIStyle centerStyleHandler = new GUIStyle();

        void Start()
        {
            // Font sizes follow screen width with integer division: a screen 1080 pixels wide
            // gives 36 for the two side styles and 38 for the centred one.
            guiStyleHeader.fontSize = Screen.width / 30;
            guiStyleHeader.normal.textColor = new Color(1, 1, 1);
            guiStyleHeader.alignment = TextAnchor.UpperLeft;
            guiStyleHeader.clipping = TextClipping.Clip;

            rightStyleHandler.fontSize = Screen.width / 30;
            rightStyleHandler.normal.textColor = new Color(1, 1, 1);
            rightStyleHandler.alignment = TextAnchor.UpperRight;
            rightStyleHandler.clipping = TextClipping.Clip;

            centerStyleHandler.fontSize = Screen.width / 28;
            centerStyleHandler.normal.textColor = new Color(1, 1, 1);
            centerStyleHandler.alignment = TextAnchor.UpperCenter;
            centerStyleHandler.clipping = TextClipping.Clip;

            reLoad = new Rect(100, 150, 100, 50);
            pauseLoad = new Rect(100, 150, 100, 50);
            continueLoad = new Rect(100, 150, 100, 50);

            string url = "http://203.0.113.10/SLGGame/logo.png";
            // The texture stays null until the coroutine succeeds, and OnGUI draws it only once it
            // is set.
            StartCoroutine(GetTexture(url));
        }

        IEnumerator GetTexture(string url)
        {
            WWW www = new WWW(url);
            // Waits frame by frame until the request finishes, then checks the error before taking
            // the texture.
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // On failure the texture stays null, so the screen shows no logo.
            if (www.error != null)
            {
                Debug.Log("ObbDownLoad.GetTexture获取logo文件错误:" + www.error);
            }
            else
            {
                Debug.Log("加载logo图片成功-----------");
                texture = www.texture;
            }
        }

        void Update()
        {
            timeleft -= Time.unscaledDeltaTime;
            frames++;
            // Progress and speed are copied from the manager once every 30 frames, and progress is
            // kept as a whole percent, so 0.456 becomes 45.
            if (frames >= 30)
            {
                frames = 0;
                progress = (int)(ObbHttpManager.instance.progress * 100);
                speed = ObbHttpManager.instance.speed;
            }
        }

        void OnGUI()
        {
            // The three buttons share one position, and only one is drawn per pass. Re DownLoad
            // appears after a failure; otherwise Pause appears while exitGame is false and sets it
            // true, and Continue appears while it is true and calls DoObb again.
            if (ObbHttpManager.instance.loadFail)
            {
                if (GUI.Button(new Rect(30, 150, 150, 50), "Re DownLoad"))
                {
                    ObbHttpManager.instance.DoObb();
                }
            }
            else
            {
                if (ObbHttpManager.instance.exitGame == false)
                {
                    if (GUI.Button(new Rect(30, 150, 150, 50), "Pause DownLoad"))
                    {
                        ObbHttpManager.instance.exitGame = true;
                    }
                }
                else
                {
                    if (ObbHttpManager.instance.exitGame == true)
                    {
                        if (GUI.Button(new Rect(30, 150, 150, 50), "Continue DownLoad") && ObbHttpManager.instance.exitGame)
                        {
                            ObbHttpManager.instance.DoObb();
                        }
                    }
                }
            }

            // A speed above zero selects the downloading text and zero selects the starting text;
            // when exitGame is true, either case shows the paused text instead.
            if (speed > 0)
            {
                if (ObbHttpManager.instance.exitGame == false)
                {
                    GUI.Label(new Rect(2, 2, Screen.width - 4, Screen.height - 4), "DownLoading Resources . Plz Waite", centerStyleHandler);
                }
                else
                {
                    GUI.Label(new Rect(2, 2, Screen.width - 4, Screen.height - 4), "Pause DownLoading Resources", centerStyleHandler);
                }

            }
            else
            {
                if (ObbHttpManager.instance.exitGame == false)
                {
                    GUI.Label(new Rect(2, 2, Screen.width - 4, Screen.height - 4), "Start DownLoading Resources . Plz Waite", centerStyleHandler);
                }
                else
                {
                    GUI.Label(new Rect(2, 2, Screen.width - 4, Screen.height - 4), "Pause DownLoading Resources", centerStyleHandler);
                }
            }

            GUI.Label(new Rect(2, 40, Screen.width - 30, Screen.height - 4), "" + progress + "%", rightStyleHandler);

            // Speed is shown only while not paused.
            if (ObbHttpManager.instance.exitGame == false)
            {
                GUI.Label(new Rect(30, 90, Screen.width - 4, Screen.height - 4), "" + speed + "kb/s", guiStyleHeader);
            }

            if (ObbHttpManager.instance.size > 0)
            {
                // Converts bytes to megabytes. For example, a size of 209715200 bytes (200 MB) at
                // progress 45 shows 90MB / 200MB.
                string currentSize = (int)(progress / 100.0f * ObbHttpManager.instance.size / 1024 / 1024) + "MB";
                string totolString = ObbHttpManager.instance.size / 1024 / 1024 + "MB";
                GUI.Label(new Rect(30, 40, Screen.width - 4, Screen.height - 4), "" + currentSize + " / " + totolString, guiStyleHeader);
                if (ObbHttpManager.instance.exitGame == false && speed > 0)
                {
                    double fileTotolSize = Convert.ToDouble(ObbHttpManager.instance.size);
                    // Remaining time is the bytes not yet loaded, divided by 1024 to get kilobytes
                    // and then by speed in kb/s. With the same 200 MB at 45% and 512 kb/s, that is
                    // 115343360 bytes, or 112640 KB, giving 220 seconds, shown as 00:03:40.
                    double currentSizeVal = fileTotolSize - (progress * fileTotolSize / 100);
                    currentSizeVal = currentSizeVal / 1024 / speed;
                    int time = (int)Math.Floor(currentSizeVal);
                    // Nothing is shown when the estimate is under one second.
                    if (time > 0)
                    {
                        TimeSpan difference = new TimeSpan(0, 0, time);
                        string str_h = "00";
                        string str_m = "00";
                        string str_s = "00";

                        // Each part gets a leading zero below 10 and stays 00 when it is zero.
                        if (difference.Hours > 0)
                        {
                            if (difference.Hours > 0 && difference.Hours < 10)
                            {
                                str_h = "0" + difference.Hours;
                            }
                            else
                            {
                                str_h = "" + difference.Hours;
                            }
                        }
                        if (difference.Minutes > 0)
                        {
                            if (difference.Minutes > 0 && difference.Minutes < 10)
                            {
                                str_m = "0" + difference.Minutes;
                            }
                            else
                            {
                                str_m = "" + difference.Minutes;
                            }
                        }
                        if (difference.Seconds > 0)
                        {
                            if (difference.Seconds > 0 && difference.Seconds < 10)
                            {
                                str_s = "0" + difference.Seconds;
                            }
                            else
                            {
                                str_s = "" + difference.Seconds;
                            }
                        }
                        string allTime = "Time remaining:" + str_h + ":" + str_m + ":" + str_s;
                        GUI.Label(new Rect(2, 90, Screen.width - 30, Screen.height - 4), allTime, rightStyleHandler);
                    }
                }
            }

            
            
            if(progress > 0)
            {
                // Drawn only once progress is above zero: a full-size bar forms the track, and a
                // second bar sized progress/100 (0.45 at 45%) is drawn on top. The returned values
                // are ignored, so dragging has no effect.
                GUI.HorizontalScrollbar(new Rect(5, 70, Screen.width - 5, Screen.height - 4), 1, 1, 1, 0);
                GUI.HorizontalScrollbar(new Rect(5, 70, Screen.width - 5, Screen.height - 4), 1, (progress / 100), 1, 0, GUI.skin.GetStyle("horizontalscrollbar"));
            }

            if (texture != null)
            {
                // Draws the logo 512 pixels square and centred horizontally; at a width of 1080 it
                // starts at x 284.
                GUI.DrawTexture(new Rect((Screen.width - 512) / 2, 144, 512, 512), texture);
            }

            if (ObbHttpManager.instance.loadSuccess)
            {
                // OnGUI can run more than once per frame, so the flag is cleared before the
                // restart call to make the restart happen once.
                ObbHttpManager.instance.loadSuccess = false;
                GameManager.instance.DllUpdateRestartGame();
            }


            if (ObbHttpManager.instance.loadFail)
            {
                // Splits the error text into 50-character lines. For example, 120 characters give
                // two full lines and a 20-character tail, while exactly 100 give two full lines
                // and an empty last line.
                string errorString = ObbHttpManager.instance.errorString;
                int lenth = errorString.Length;
                string errorString2 = string.Empty;
                int ct = 0;
                int ct2 = 0;
                for (int i = 0; i < lenth; i++)
                {
                    ct++;
                    if (ct >= 50)
                    {
                        errorString2 = errorString2 + errorString.Substring(ct2 * 50, 50) + "\n";
                        ct2++;
                        ct = 0;
                    }
                }
                errorString2 = errorString2 + errorString.Substring(ct2 * 50, lenth - ct2 * 50) + "\n";

                GUI.Label(new Rect(2, 600, Screen.width - 4, Screen.height - 4), "error:" + errorString2, guiStyleHeader);
            }
        }
    }
}
