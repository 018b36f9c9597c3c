using UnityEngine;
using EZObjectPools;

/// <summary>
/// A pooled out that will disable itself after a period of time.
/// You can switch this with ParticleSystemDisable.cs to disable
/// only when the particles have stopped.
/// </summary>
[AddComponentMenu("EZ Object Pools/Pooled Objects/Timed Disable")]
public class TimedDisable : PooledObject
{
	/// <summary>
	/// Our timer
	/// </summary>
	private float timer;

	/// <summary>
	/// How long do we wait before we disable?
	/// </summary>
	public float DisableTime;

	void OnEnable()
	{
		// The timer is reset on every enable because pooled objects are reused.
		timer = 0;
	}

	void Update()
	{
		timer += Time.deltaTime;
		// The check is strictly greater, so the object turns off on the first frame past
		// DisableTime.
		if (timer > DisableTime)
		{
			transform.parent = ParentPool.transform;
			gameObject.SetActive(false);
		}
	}
}
