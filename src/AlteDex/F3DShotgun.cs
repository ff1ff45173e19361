/*
 * Handles hits from the attached particle system. For each collision event against the hit object,
 * it plays a shotgun hit sound at the contact point and, if that object has a Rigidbody, pushes it
 * there.
 */
using UnityEngine;

namespace AlteDex
{
    public class F3DShotgun : MonoBehaviour
    {
        private ParticleSystem ps;
        private System.Collections.Generic.List<ParticleCollisionEvent> collisionEvents = new System.Collections.Generic.List<ParticleCollisionEvent>(16);

        void Start()
        {
            // OnParticleCollision reads ps, so this lookup must run first.
            ps = GetComponent<ParticleSystem>();
        }

        void OnParticleCollision(GameObject other)
        {
            int safeLength = ps.GetSafeCollisionEventSize();
            if (collisionEvents.Count < safeLength)
                collisionEvents = new System.Collections.Generic.List<ParticleCollisionEvent>(safeLength);

            // The returned count, not the list size, bounds the loop.
            int numCollisionEvents = ps.GetCollisionEvents(other, collisionEvents);
            for (int i = 0; i < numCollisionEvents; i++)
            {
                F3DAudioController.instance.ShotGunHit(collisionEvents[i].intersection);

                Rigidbody rb = other.GetComponent<Rigidbody>();
                if (rb)
                {
                    Vector3 pos = collisionEvents[i].intersection;
                    // Normalizing discards particle speed, so every hit pushes with magnitude 50;
                    // velocity (0,0,-20) gives force (0,0,-50).
                    Vector3 force = collisionEvents[i].velocity.normalized * 50;
                    rb.AddForceAtPosition(force, pos);
                }
            }
        }
    }

}
