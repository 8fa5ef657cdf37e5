/*
 * Speech bubble that starts hidden, is shown with new text by ShowTalk, and hides itself after
 * _allTime Update calls, so its duration is counted in frames rather than seconds.
 */
using UnityEngine;
using GameFrameWork;

public class HUDTalk : MonoBehaviour {
	public UISprite uiBg;
	public RichLabel richLabel;
	private int _cTime;
	private int _allTime = 500;
	private bool _isShow;
    private string _msg = string.Empty;
	// Use this for initialization
	void Awake ()
	{
		_isShow = false;
		this.gameObject.SetActive(_isShow);
	}
	
	void Start ()
	{
        this.gameObject.SetActive(_isShow);
		richLabel.text = _msg;
	}

	void Update()
	{
		if(_isShow)
		{
			if(_cTime >= _allTime)
			{
				_isShow = false;
				this.gameObject.SetActive(_isShow);
			}
			else
			{
				++_cTime;
			}
		}
	}

	public void ShowTalk(string msg)
	{
		// Each call restarts the countdown, and the label is rewritten only when the text changes.
		_cTime = 0;
		_isShow = true;
		this.gameObject.SetActive(_isShow);
		if (_msg != msg) {
			_msg = msg;
			if (null != richLabel) {
				richLabel.text = _msg;
			}
		}
	}
}
