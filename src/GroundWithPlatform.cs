using UnityEngine;

public class GroundWithPlatform : MonoBehaviour
{

    public Material[] platformMaterials;
    public int hoveringChance = 80;

    /// <summary>
    /// Gives every renderer under the platform a random material and marks some jump platforms for
    /// the effect, in Awake so the marks are set before any JumpPlatformEffect.Start reads them.
    /// </summary>
    void Awake ()
    {
        Transform[] platformChildren = GetComponentsInChildren<Transform>();
        foreach (Transform trans in platformChildren)
        {
            Renderer platformRenderer = trans.GetComponent<Renderer>();

            if (platformRenderer != null)
            {
                platformRenderer.material = platformMaterials[Random.Range(0, platformMaterials.Length)];
            }

            // With hoveringChance 80, values 81 to 99 pass, so about 19 percent of jump platforms
            // get the effect.
            if (trans.CompareTag("JumpPlatform") && Random.Range(0, 100) > hoveringChance)
            {
                trans.GetComponent<JumpPlatformEffect>().addEffect = true;
            }
        }
    }
}
