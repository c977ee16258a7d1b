using UnityEngine;

/// <summary>
/// Plays the particle system on real time, so effects keep playing while the game is paused
/// (timeScale 0).
/// </summary>
public class ParticleIgnoreTimeScale : MonoBehaviour
{
	private ParticleSystem _particle;
	void Awake()
	{
		_particle=GetComponent<ParticleSystem>();
	}
	void Update()
	{
		_particle.Simulate(Time.unscaledDeltaTime,true,false);
	}
}
