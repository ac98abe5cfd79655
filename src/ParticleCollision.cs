/*
 * Each time this particle system collides with an object, it collects the collision events for
 * that object and calls Extinguish on every hit collider that has an ExtinguishableFire component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    ParticleSystem m_ParticleSystem;
    /// <summary>
    /// Kept as a field and refilled by GetCollisionEvents on each call, so the same list is reused.
    /// </summary>
    List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

        int i = 0;
        while (i < numCollisionEvents)
        {
            // Each event names the collider it hit, so several fires on one object can each be put
            // out.
            ParticleCollisionEvent currentCollisionEvent = m_CollisionEvents[i];
            Component colliderComponent = currentCollisionEvent.colliderComponent;

            ExtinguishableFire ef = colliderComponent.GetComponent<ExtinguishableFire>();
            if (ef != null)
            {
                ef.Extinguish();
            }
            i++;
        }
    }
}
