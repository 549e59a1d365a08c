/*
 * Tints an arrow light red when a raycast along the marker's left finds a Traffic-layer object
 * heading toward the marker while the player's next direction differs. Awake disables the
 * component, so Update runs only after something enables it.
 */
using UnityEngine;

public class DangerMarker : MonoBehaviour
{
    private MeshRenderer arrowMeshRenderer;
    private Color white = Color.white;
    private Color red = new Color(1, 100 / 255.0f, 100 / 255.0f);
    private float yOffset = 1.0f;

    private void Awake()
    {
        arrowMeshRenderer = GetComponentInChildren<MeshRenderer>(true);
        enabled = false;
	}

    private void Update()
	{
        // Off-screen markers skip the raycast and keep their last colour.
        if (!arrowMeshRenderer.isVisible)
        {
            return;
		}

        RaycastHit hit;
        // The ray starts 1 unit above the marker and points along its local left.
        Vector3 direction = -transform.right;
        if (Physics.Raycast(transform.position + Vector3.up * yOffset, direction,
                            out hit, Mathf.Infinity, LayerMask.GetMask("Traffic")))
        {
            Vector3 playerDirection = Singleton<PrefabReferences>.Instance.Player.GetComponent<PlayerController>().GetNextTargetDirection();
            // Red requires the hit object's forward to be within 5° of the marker's right, meaning
            // it faces back along the ray, and the player's next direction to be more than 5° away
            // from that.
            if (Vector3.Angle(hit.collider.transform.forward, -direction) < 5.0f && Vector3.Angle(playerDirection, -direction) > 5.0f)
			{
                SetVisible(true);
			}
			else
			{
                SetVisible(false);
			}
		}
		else
		{
            SetVisible(false);
		}
	}

    void SetVisible(bool value)
    {
        // Setting material.color gives this renderer its own material instance.
        this.arrowMeshRenderer.material.color = value ? red : white;
    }
}
