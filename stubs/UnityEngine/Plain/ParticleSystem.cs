// Stand-in for Unity's UnityEngine.ParticleSystem (engine not rebuilt): keeps play state, time and the main module's settings; no particles exist.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[SerializeField] bool _loop = true;
		[SerializeField] float _duration = 5f;
		[SerializeField] bool _playOnAwake = true;
		bool stopped;
		float _time;

		public struct MainModule
		{
			internal ParticleSystem ps;

			public bool loop
			{
				get { return ps._loop; }
				set { ps._loop = value; }
			}

			public float duration
			{
				get { return ps._duration; }
				set { ps._duration = value; }
			}

			public bool playOnAwake
			{
				get { return ps._playOnAwake; }
				set { ps._playOnAwake = value; }
			}
		}

		public MainModule main
		{
			get { return new MainModule { ps = this }; }
		}

		public float time
		{
			get { return _time; }
			set { _time = value; }
		}

		public bool isPlaying
		{
			get { return !stopped && (_loop || _time < _duration); }
		}

		public bool isStopped
		{
			get { return !isPlaying; }
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		public bool IsAlive(bool withChildren)
		{
			return isPlaying;
		}

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			_time = restart ? t : _time + t;
			stopped = false;
		}

		public void Play(bool withChildren = true)
		{
			stopped = false;
		}

		public void Pause(bool withChildren = true)
		{
		}

		public void Stop(bool withChildren = true)
		{
			stopped = true;
		}

		public void Clear(bool withChildren = true)
		{
			_time = 0f;
		}
	}
}
