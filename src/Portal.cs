using UnityEngine;

public class Portal : MonoBehaviour {
    public ParticleSystem teleportParticleSys;
    public ParticleSystem activeParticles;

    private BoxCollider thisBoxcollider;
    private Renderer[] thisRenderers;
    private PortalLogistic portalLogistic;

    private Renderer teleportParticleRenderer;

	void Start()
    {
        portalLogistic = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PortalLogistic>();
        thisRenderers = GetComponentsInChildren<Renderer>();
        thisBoxcollider = GetComponent<BoxCollider>();
        teleportParticleRenderer = teleportParticleSys.GetComponent<Renderer>();
    }

    /// <summary>
    /// On the first trigger contact, plays the teleport effect, moves the player through
    /// PortalLogistic, switches the collider off and hides every renderer except the one for the
    /// teleport particles, so that effect stays visible.
    /// </summary>
    void OnTriggerEnter(Collider _collider)
    {
        teleportParticleSys.Play();
        activeParticles.Stop();
        portalLogistic.StartPortal();
        thisBoxcollider.enabled = false;
        foreach(Renderer rend in thisRenderers)
        {
            if(!teleportParticleRenderer.Equals(rend))
                rend.enabled = false;
        }
    }

}
