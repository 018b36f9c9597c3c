using UnityEngine;
using EZObjectPools;

/// <summary>
/// A pooled object that disables itself when its particle system ends.
/// 
/// You can switch this out with <see cref="TimedDisable"/> to instead be 
/// disabled by a timer, instead of the end of the particle emission.
/// </summary>
[AddComponentMenu("EZ Object Pool/Pooled Objects/Particle System Disable")]
public class ParticleSystemDisable : PooledObject {
	public ParticleSystem Particles;

	void Awake()
	{
		// With nothing assigned in the inspector, the first particle system in the children is
		// used.
		if (Particles == null)
		{
			Particles = GetComponentInChildren<ParticleSystem>();
		}
	}

	void OnEnable()
	{
		if (Particles == null)
		{
			Debug.LogError("ParticleSystemDisable " + gameObject.name + " could not find any particle systems!");
		}
	}

	void Update()
	{
		// IsAlive turns false once emission has stopped and every particle is gone. The object is
		// then moved back under its pool and deactivated, which returns it to the pool.
		if (!Particles.IsAlive())
		{
			transform.parent = ParentPool.transform;
			gameObject.SetActive(false);
		}
	}
}
