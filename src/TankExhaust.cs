using UnityEngine;

/// <summary>
/// Exhaust smoke of one pipe: its particle systems emit only while the engine runs, from IdleRate
/// with no throttle up to FullRate with the throttle fully pressed either way.
/// </summary>
public class TankExhaust : MonoBehaviour
{
    public float IdleRate = 5f;
    public float FullRate = 30f;

    private ParticleSystem[] _particles;

    private void Awake()
    {
        _particles = GetComponentsInChildren<ParticleSystem>(true);
    }

    public void UpdateExhaust(bool engineRunning, float gasInput, float speed)
    {
        float rate = Mathf.Lerp(IdleRate, FullRate, Mathf.Abs(gasInput));
        for (int i = 0; i < _particles.Length; i++)
        {
            var emission = _particles[i].emission;
            emission.enabled = engineRunning;
            emission.rateOverTime = rate;
        }
    }
}
