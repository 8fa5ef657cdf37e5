/*
 * Advances this object's particle system by hand with unscaled frame time, so time scale does not
 * change its speed. A non-looping system is stopped and cleared once its duration has passed.
 */
using UnityEngine;


public class IgnoreTimeParticleSystem : MonoBehaviour
{

    private ParticleSystem _rootParticleSystem;
    private ParticleSystem[] _particleSystems;

    private float _timeCount;
    void Awake()
    {
        _rootParticleSystem = this.gameObject.GetComponent<ParticleSystem>();
        InitChildren();
    }

    public void InitChildren()
    {
        _particleSystems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
       
    }
    void Update()
    {
        
        if (_rootParticleSystem == null || !_rootParticleSystem.IsAlive())
        {
            _timeCount = 0.0f;
            return;
        }

        float rolTime = Time.unscaledDeltaTime;
        _timeCount += rolTime;

        // Continues from the current state (restart false), children included.
        _rootParticleSystem.Simulate(rolTime, true, false);

        if (!_rootParticleSystem.main.loop)
        {
            if (_timeCount >= _rootParticleSystem.main.duration)
            {
                _rootParticleSystem.Stop(true);
                _rootParticleSystem.Clear(true);
                _timeCount = 0.0f;
            }
        }
    }
}
