// Stand-in for Unity's UnityEngine.ParticleSystem (engine not rebuilt): keeps play state, time and the main module's settings; no particles exist.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[SerializeField] bool _loop = true;
		[SerializeField] float _duration = 5f;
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
		}

		public MainModule main
		{
			get { return new MainModule { ps = this }; }
		}

		// Alive while not stopped and, when not looping, until its duration has been simulated.
		public bool IsAlive(bool withChildren = true)
		{
			return !stopped && (_loop || _time < _duration);
		}

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			_time = restart ? t : _time + t;
			stopped = false;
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
