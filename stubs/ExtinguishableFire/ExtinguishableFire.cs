// Stand-in for the ExtinguishableFire MonoBehaviour of Unity's particle sample (global namespace): a fire that a
// particle hit (ParticleCollision) puts out. Extinguish stops every ParticleSystem on the fire's object and its
// children and marks the fire out.
using UnityEngine;

public class ExtinguishableFire : MonoBehaviour
{
    /// <summary>True once the fire was put out.</summary>
    public bool isExtinguished;

    public void Extinguish()
    {
        if (isExtinguished) return;
        isExtinguished = true;
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.Stop();
    }
}
