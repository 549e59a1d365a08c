/*
 * Destroys its own GameObject once three seconds of scaled game time have accumulated.
 */
using UnityEngine;

public class CollisionParticleSystemDestroyer : MonoBehaviour
{
    private const float MAX_LIFE_TIME = 3f;
    private float lifeTime;

    void Update()
    {
        lifeTime += Time.deltaTime;
        if (lifeTime >= MAX_LIFE_TIME)
        {
            Destroy(gameObject);
        }
    }
}
