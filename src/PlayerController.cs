using UnityEngine;

/// <summary>
/// Drives the player's car forward along its heading while a session runs; a hit on a
/// "PlayerKiller" stops it and raises GameplayManager.OnPlayerCrash.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [SerializeField] private float speed = 20f;

    private bool isDriving;

    private void OnEnable()
    {
        GameplayManager.OnSessionStarted += StartDriving;
    }

    private void OnDisable()
    {
        GameplayManager.OnSessionStarted -= StartDriving;
    }

    void FixedUpdate()
    {
        if (isDriving)
        {
            transform.position += GetNextTargetDirection() * speed * Time.deltaTime;
        }
    }

    public Vector3 GetNextTargetDirection()
    {
        return transform.forward;
    }

    public void SetNextTargetRotation(Quaternion rotation)
    {
        transform.rotation = rotation;
    }

    /// <summary>
    /// Called when the continue countdown ends: back to gameplay and driving again.
    /// </summary>
    public void OnContinueCountingDown()
    {
        Singleton<GameManager>.Instance.CurrentState = GameManager.GameState.Gameplay;
        StartDriving();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "PlayerKiller")
        {
            isDriving = false;
            GameplayManager.OnPlayerCrash();
        }
    }

    private void StartDriving()
    {
        isDriving = true;
    }
}
