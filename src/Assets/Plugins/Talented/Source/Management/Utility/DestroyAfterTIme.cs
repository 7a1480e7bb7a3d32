/*
 * Destroys its game object once more than TimeForDestruction has passed since Start, checked every
 * frame. When AssignFromParticlesOnStart is set and a ParticleSystem is present, the time becomes
 * duration plus maximum start lifetime plus 0.5, so 1 + 2 + 0.5 = 3.5.
 */
using UnityEngine;


public class DestroyAfterTIme : MonoBehaviour
{
	public float TimeForDestruction = 0.5f;

	public bool AssignFromParticlesOnStart;

	float creationTime;

	void Start()
	{
		creationTime = Time.time;


		if (AssignFromParticlesOnStart)
		{
			var particles = GetComponent<ParticleSystem>();
			if (particles != null)
			{
				AssignTimeFromParticleSystem(particles);
			}
		}
	}

	void Update()
    {
		if(Time.time - creationTime > TimeForDestruction)
		{
			Destroy(gameObject);
		}
    }

	public void AssignTimeFromParticleSystem(ParticleSystem particles)
	{
		var duration = particles.main.duration;
		var lifetime = particles.main.startLifetime;

		TimeForDestruction = duration + lifetime.constantMax + 0.5f;
	}

}
