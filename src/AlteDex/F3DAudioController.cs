using UnityEngine;

namespace AlteDex
{
    public class F3DAudioController : MonoBehaviour
    {
        public static F3DAudioController instance;
        public AudioClip[] shotGunHit;

        void Awake()
        {
            instance = this;
        }

        // Plays one of the hit clips at the contact point.
        public void ShotGunHit(Vector3 pos)
        {
            AudioSource.PlayClipAtPoint(shotGunHit[Random.Range(0, shotGunHit.Length)], pos);
        }
    }
}
