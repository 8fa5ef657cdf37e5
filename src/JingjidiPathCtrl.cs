/*
 * Plays a staggered shrink-and-remove effect over child transforms named "dian1", "dian2" and so
 * on, in order, then destroys its own GameObject. Awake collects the children, and PlayHide starts
 * the effect. Every interval seconds the next child gets a ToggleData that scales it from
 * fromScale to toScale over duration and then destroys it. Once the object has no children at all,
 * it destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scale animation state for one child, advanced by Tick each frame until the child is destroyed.
/// </summary>
public class ToggleData
{
    private Transform child;
    private float TotalTime = 0f;
    private float LeaveTime = 0f;
    private float FromVal = 0f;
    private float ToVal = 0f;
    
    public ToggleData(Transform c, float totalTime, float fromVal, float toVal)
    {
        child = c;
        TotalTime = totalTime;
        FromVal = fromVal;
        ToVal = toVal;
    }

    public void Tick()
    {
        if (child == null)
        {
            return;
        }

        LeaveTime += Time.deltaTime;
        // With a TotalTime of 0, per becomes infinite, the scale clamps to ToVal, and the child is
        // destroyed on the first tick.
        float per = LeaveTime / TotalTime;

        float scaleValue = Mathf.Lerp(FromVal, ToVal, Mathf.Min(per, 1f));
        Vector3 scale = new Vector3(scaleValue, scaleValue, scaleValue);
        child.localScale = scale;

        // The final tick applies ToVal before destroying. Afterwards child is null, so later ticks
        // do nothing while the entry stays in the list.
        if (per > 1)
        {
            GameObject.Destroy(child.gameObject);
            child = null;
        }
    }
}

public class JingjidiPathCtrl : MonoBehaviour {


    private float _waitInterval = 0f;

    public float fromScale = 0.15f;
    public float toScale = 0.01f;
    public float duration = 1f;
    public float interval = 0.5f;
    
    private int _toggleIndex = 0;
    private List<Transform> _childList;
    private List<ToggleData> _playingInfoList;
    public bool _playing = false;


	void Awake () 
    {
        Init();
	}
	
	void Start () {
	
	}
	
	void Update () 
    {
        if (_playing == false)
        {
            return;
        }

        if (_toggleIndex < _childList.Count)
        {
            // The first child waits a full interval after PlayHide. With interval 0.5, duration 1
            // and three children, the shrinks start at about 0.5, 1.0 and 1.5 s, and the last
            // child goes at about 2.5 s.
            if (_waitInterval < interval)
            {
                _waitInterval += Time.deltaTime;
            }
            else
            {
                ToggleHideChild(_toggleIndex);
                _toggleIndex++;

                _waitInterval = 0f;
            }
        }

        UpdateChildScale();
	}


    public void PlayHide()
    {
        _playing = true;
    }

    public void Hide()
    {
        GameObject.Destroy(this.gameObject);
    }

    private void ToggleHideChild(int childIndex)
    {
        ToggleData info = new ToggleData(_childList[childIndex], duration, fromScale, toScale);
        _playingInfoList.Add(info);
    }

    private void UpdateChildScale()
    {
        foreach (ToggleData info in _playingInfoList)
        {
            info.Tick();
        }

        // childCount counts every child, not only the dian ones. Because Destroy is deferred to
        // the end of the frame, the count drops one frame later.
        if (this.transform.childCount == 0)
        {
            Hide();
        }
    }

    private void Init()
    {
        _childList = new List<Transform>();
        _playingInfoList = new List<ToggleData>();

        // Numbering starts at 1 and stops at the first gap: with dian1, dian2 and dian4, only two
        // are collected.
        int i = 1;
        while (true)
        {
            string childName = "dian" + i;
            Transform ch = this.transform.Find(childName);
            if (ch == null)
            {
                break;
            }

            _childList.Add(ch);
            i++;
        }
    }
}
