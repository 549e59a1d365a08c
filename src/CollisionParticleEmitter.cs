/*
 * On collision with an object tagged PlayerKiller, passes the first contact point to
 * SpawnParticleSystem.
 */
using UnityEngine;

public class CollisionParticleEmitter : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "PlayerKiller")
        {
            SpawnParticleSystem(collision.contacts[0].point);
        }
    }

    void SpawnParticleSystem(Vector3 position)
    {
    }
}
