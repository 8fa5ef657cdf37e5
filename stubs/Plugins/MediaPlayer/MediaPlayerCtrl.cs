// Stand-in for the Easy Movie Texture plug-in's MediaPlayerCtrl: it decodes no video, so on its
// first Update it reports the clip as unplayable through OnVideoError, as the real player does.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_ERROR
	{
		MEDIAPLAYER_ERROR_UNKNOWN = 1,
		MEDIAPLAYER_ERROR_UNSUPPORTED = -1010
	}

	public delegate void VideoEnd();
	public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

	public VideoEnd OnEnd;
	public VideoError OnVideoError;
	public float volume = 1;
	bool _reported;

	public void SetVolume(float value)
	{
		volume = value;
	}

	void Update()
	{
		if (!_reported && OnVideoError != null)
		{
			_reported = true;
			OnVideoError(MEDIAPLAYER_ERROR.MEDIAPLAYER_ERROR_UNKNOWN, MEDIAPLAYER_ERROR.MEDIAPLAYER_ERROR_UNSUPPORTED);
		}
	}
}
