using UnityEngine;

/// <summary>
/// A coin bag on the road: drifts toward the player while its spawner allows it, and when the
/// player touches it, adds its value to the session cash and goes back to its pool.
/// </summary>
public class CoinBag : MonoBehaviour
{
    // Written every frame by the spawner: true only while the player is on this bag's road; a bag
    // back in its pool stops.
    public bool canMove;

    [SerializeField] private float moveSpeed = 2f;

    private CoinSpawner spawner;
    private int value;

    public void SetCoinSpawner(CoinSpawner spawner)
    {
        this.spawner = spawner;
    }

    public void SetCoinValue(int value)
    {
        this.value = value;
    }

    void Update()
    {
        if (canMove)
        {
            // Flies toward the player at its own height.
            Vector3 target = Singleton<PrefabReferences>.Instance.Player.position;
            target.y = transform.position.y;
            transform.position = Vector3.Lerp(transform.position, target, moveSpeed * Time.deltaTime);
        }
    }

    void OnDisable()
    {
        canMove = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<ScoreCounter>.Instance.SessionCash += value;
            spawner.ReturnCoin(this);
            spawner.TryReportGiftCollected();
        }
    }
}
